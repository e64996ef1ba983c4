/*
 * Cached record with an integer Id, a decimal Prijs and two text fields.
 */
using Talvotec.App.Core.Model.Domain.Base;

namespace Talvotec.App.Core.Model.Domain
{
    public class ResultModel : ModelBase
    {
        public int Id { get; set; }
        public string Omschrijving { get; set; }
        public decimal Prijs { get; set; }
        public string Per { get; set; }
    }
}
