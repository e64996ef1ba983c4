/*
 * Cached user info: the user Id and the WH_inschrijvingen list copied from UserInfoInfoModel.
 */
using Talvotec.App.Core.Model.Domain.Base;
using System.Collections.Generic;

namespace Talvotec.App.Core.Model.Domain
{
    public class UserInfoModel : ModelBase
    {
        public string Id { get; set; }
        public List<string> WH_inschrijvingen { get; set; }
    }
}
