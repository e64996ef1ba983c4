/*
 * Raw JSON shape of a latest test result. It has the same fields as TestResultInfoModel and uses
 * the Course and WHStudy types from the same namespace.
 */
namespace Talvotec.App.Core.Model.TestResult
{
    public class LastTestResultInfoModel
    {
        public string testdate { get; set; }
        public string description { get; set; }
        public string result { get; set; }
        public string grade { get; set; }
        public string id { get; set; }
        public Course course { get; set; }
        public bool WH_final { get; set; }
        public WHStudy WH_study { get; set; }

    }
}
