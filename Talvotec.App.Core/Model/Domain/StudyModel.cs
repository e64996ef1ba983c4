/*
 * Domain form of a study: an IsatCode with its description.
 */
using Talvotec.App.Core.Model.Domain.Base;

namespace Talvotec.App.Core.Model.Domain
{
    public class StudyModel : ModelBase
    {
        public string IsatCode { get; set; }
        public string Description { get; set; }
    }
}
