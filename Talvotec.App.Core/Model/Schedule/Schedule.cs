/*
 * Pairs a schedule id with its type, both as plain strings.
 */
namespace Talvotec.App.Core.Model.Schedule
{
    public class Schedule
    {
        public string id { get; set; }
        public string type { get; set; }
    }
}
