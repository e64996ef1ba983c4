/*
 * Domain form of one test result. GetTestResultsAsync sets every field except Status and puts the
 * course name in CourseName.
 */
using Talvotec.App.Core.Model.Domain.Base;
using System;

namespace Talvotec.App.Core.Model.Domain
{
    public class TestResultModel : ModelBase
    {
        public string Id { get; set; }
        public string Result { get; set; }
        public string Name { get; set; }
        public DateTime? TestDate { get; set; }
        public string CourseName { get; set; }
        public bool Final { get; set; }
        public string IsatCode { get; set; }
        public string Status { get; set; }

    }
}
