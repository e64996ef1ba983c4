/*
 * Domain form of a course result, with an int ECTS value, a nullable test date, and flags for
 * final, passed and whether a result exists.
 */
using Talvotec.App.Core.Model.Domain.Base;

namespace Talvotec.App.Core.Model.Domain
{
    public class CourseResultModel : ModelBase
    {
        public string CourseId { get; set; }
        public string Score { get; set; }
        public string CourseName { get; set; }
        public string CourseAbbreviation { get; set; }

        public int CourseEcts { get; set; }
        public bool Final { get; set; }

        public System.DateTime? TestDate { get; set; }
        public string Isat { get; set; }
        public bool Passed { get; set; }

        public bool HasResult { get; set; }
    }
}
