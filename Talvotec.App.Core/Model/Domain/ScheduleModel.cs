/*
 * Domain form of one schedule entry. ScheduleInfoModel carries the times as long values and the
 * date as a string; this class keeps start, end and Roosterdatum as DateTime. It also holds a
 * single Docent string, a display colour and two display lines.
 */
using Talvotec.App.Core.Model.Domain.Base;
using System;

namespace Talvotec.App.Core.Model.Domain
{
    public class ScheduleModel : ModelBase
    {
        public string Id { get; set; }
        public string Lokaal { get; set; }
        public DateTime Starttijd { get; set; }
        public DateTime Eindtijd { get; set; }
        public DateTime Roosterdatum { get; set; }
        public string Commentaar { get; set; }
        public string LeerActiviteit { get; set; }
        public string PublicatieTekst { get; set; }
        public string RoosterCode { get; set; }
        public string Groepcode { get; set; }
        public string Vakcode { get; set; }
        public string Vaknaam { get; set; }
        public string Docent { get; set; }
        public string DisplayColor { get; set; }

        public string ActivityLine1 { get; set; }
        public string ActivityLine2 { get; set; }
    }
}
