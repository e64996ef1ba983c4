/*
 * Settings entry for a schedule: its id, type, colour and text, with flags for visibility and for
 * showing it on the start page.
 */
namespace Talvotec.App.Core.Model.Setting
{
    public class SelectedSchedule
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Color { get; set; }
        public bool Visible { get; set; }
        public bool ShowOnStartpage { get; set; }
        public string Text { get; set; }
    }
}
