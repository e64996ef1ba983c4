/*
 * Domain form of a latest test result. TestResultProvider uses grade when result is empty and
 * leaves Date null when no test date came back; it sets neither HasResult nor the two display
 * lines.
 */
using Talvotec.App.Core.Model.Domain.Base;
using System;

namespace Talvotec.App.Core.Model.Domain
{
    public class LastTestResultModel : ModelBase
    {
        public string Id { get; set; }
        public string Result { get; set; }
        public string Name { get; set; }
        public DateTime? Date { get; set; }
        public string Abbreviation { get; set; }
        public bool Final { get; set; }
        public bool HasResult { get; set; }
        public string IsatCode { get; set; }
        public string LastTestResultLine1 { get; set; }
        public string LastTestResultLine2 { get; set; }
    }
}
