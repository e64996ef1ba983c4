/*
 * JSON wrapper around a WH_study object. This WHStudy is its own type, separate from the
 * same-named classes in other namespaces.
 */
namespace Talvotec.App.Core.Model.Study
{
    public class WHStudy
    {
        public string description { get; set; }
        public string isatcode { get; set; }
    }

    public class StudyInfoModel
    {
        public WHStudy WH_study { get; set; }
    }
}
