/*
 * Raw JSON shape of one schedule entry. Start and end times arrive as long numbers and the date as
 * a string, so they must be converted before they can fill ScheduleModel's DateTime fields.
 */
using System.Collections.Generic;

namespace Talvotec.App.Core.Model.Schedule
{
    public class ScheduleInfoModel
    {
        public string id { get; set; }
        public string lokaal { get; set; }
        public long starttijd { get; set; }
        public long eindtijd { get; set; }
        public bool changed { get; set; }
        /// <summary>
        /// docentcode is typed object, so any JSON value deserializes here without error;
        /// docentnamen holds a list of names.
        /// </summary>
        public object docentcode { get; set; }
        public string roosterdatum { get; set; }
        public string commentaar { get; set; }
        public string leeractiviteit { get; set; }
        public string publicatietekst { get; set; }
        public bool status { get; set; }
        public string roostercode { get; set; }
        public string groepcode { get; set; }
        public string vaknaam { get; set; }
        public string vakcode { get; set; }
        public List<string> docentnamen { get; set; }
    }
}
