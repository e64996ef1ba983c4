/*
 * Raw JSON shape of one test result, with a nested course and study. testdate stays a string until
 * TestResultProvider parses it, and grade stands in when result is empty.
 */
namespace Talvotec.App.Core.Model.TestResult
{
    public class WHStudy
    {
        public string description { get; set; }
        public string isatcode { get; set; }
    }

    public class Course
    {
        public string abbr { get; set; }
        public string name { get; set; }
    }

    public class TestResultInfoModel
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
