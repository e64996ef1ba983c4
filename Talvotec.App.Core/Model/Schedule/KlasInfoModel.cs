/*
 * Raw JSON shape with id, code and klasnaam strings.
 */
namespace Talvotec.App.Core.Model.Schedule
{
    public class KlasInfoModel
    {
        public string id { get; set; }
        public string code { get; set; }
        public string klasnaam { get; set; }
    }
}
