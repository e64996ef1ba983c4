/*
 * Top-level app settings: a message list that starts out empty, and a flag to hide content.
 */
using System.Collections.Generic;

namespace Talvotec.App.Core.Model.AppSettings
{
    public class AppSettings
    {
        public List<AppMessage> Messages { get; set; } = new List<AppMessage>();

        public bool HideContent { get; set; }
    }
}
