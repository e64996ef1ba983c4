/*
 * Raw JSON shape with id, code and naam strings.
 */
namespace Talvotec.App.Core.Model.Schedule
{
    public class VakInfoModel
    {
        public string id { get; set; }
        public string code { get; set; }
        public string naam { get; set; }
    }
}
