/*
 * Shapes that Newtonsoft fills when deserializing one course result from JSON. The root
 * CourseResultInfoModel nests the student, study, course, modifier and link objects, each mapped
 * to the class of its property.
 */
using Newtonsoft.Json;

namespace Talvotec.App.Core.Model.CourseResult
{
    /// <summary>
    /// Meta and Meta2 have the same single href field and differ only in name.
    /// </summary>
    public class Meta
    {
        public string href { get; set; }
    }

    public class Student
    {
        public string id { get; set; }
        public Meta meta { get; set; }
    }

    public class WHStudy
    {
        public string isatcode { get; set; }
        public string description { get; set; }
    }

    public class Course
    {
        public string url { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string abbr { get; set; }
        public int ects { get; set; }
    }

    public class Testresults
    {
        public string href { get; set; }
    }

    public class Courseresults
    {
        public string href { get; set; }
    }

    public class Meta2
    {
        public string href { get; set; }
    }

    public class WHModifiedBy
    {
        public string id { get; set; }
        public Meta2 meta { get; set; }
    }

    public class CourseResultInfoModel
    {
        public Student student { get; set; }
        public WHStudy WH_study { get; set; }
        public Course course { get; set; }
        public Testresults testresults { get; set; }
        public string id { get; set; }
        public Courseresults courseresults { get; set; }
        /// <summary>
        /// With Ignore, a JSON null leaves the property unset when reading, and a null value is
        /// left out of the output when writing; WH_validuntil and WH_testdate work the same way.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string lastmodified { get; set; }
        public WHModifiedBy WH_modifiedBy { get; set; }
        public string WH_lastmodifiedType { get; set; }
        public string grade { get; set; }
        public string result { get; set; }
        /// <summary>
        /// passed, WH_final, WH_hasresult and WH_currentsituation are plain bools, so a missing key
        /// reads as false.
        /// </summary>
        public bool passed { get; set; }
        public bool WH_final { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string WH_validuntil { get; set; }        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string WH_testdate { get; set; }
        public bool WH_hasresult { get; set; }
        public bool WH_currentsituation { get; set; }
    }
}
