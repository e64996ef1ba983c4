/*
 * Holds one app message in Dutch and English, with flags for whether it is active and whether the
 * user may remove it.
 */
namespace Talvotec.App.Core.Model.AppSettings
{
    public class AppMessage
    {
        public string MessageNr { get; set; } = string.Empty;

        public string Message_NL { get; set; } = string.Empty;

        public string Message_EN { get; set; } = string.Empty;

        public bool Active { get; set; }

        public bool UserRemovable { get; set; }

        public string GetMessage(string deviceLanguage)
        {
            // The match is case-sensitive: only "NL" picks Dutch, and anything else, such as "nl",
            // "EN" or null, falls back to English.
            if (deviceLanguage == "NL") return Message_NL;
            return Message_EN;
        }
    }
}
