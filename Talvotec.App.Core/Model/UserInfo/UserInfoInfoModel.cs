/*
 * Raw JSON shape of a user profile. Nearly every field is typed object, so any JSON value
 * deserializes into it. Only id and WH_inschrijvingen have fixed types, and they are the two
 * fields UserInfoProvider copies.
 */
using System.Collections.Generic;

namespace Talvotec.App.Core.Model.UserInfo
{
    public class UserInfoInfoModel
    {
        public string id { get; set; }
        public object url { get; set; }
        public object givenName { get; set; }
        public object surName { get; set; }
        public object displayName { get; set; }
        public object affiliations { get; set; }
        public object mail { get; set; }
        public object telephoneNumber { get; set; }
        public object mobileNumber { get; set; }
        public object photo { get; set; }
        public object gender { get; set; }
        public object organisation { get; set; }
        public object department { get; set; }
        public object title { get; set; }
        public object office { get; set; }
        public object groups { get; set; }
        public object lat { get; set; }
        public object lon { get; set; }
        public List<string> WH_inschrijvingen { get; set; }
    }
}
