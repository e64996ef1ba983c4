/*
 * Base for cached domain models, recording when each record was synchronized.
 */
using System;

namespace Talvotec.App.Core.Model.Domain.Base
{
    public class ModelBase
    {
        public DateTime Synchronized { get; set; }
    }
}
