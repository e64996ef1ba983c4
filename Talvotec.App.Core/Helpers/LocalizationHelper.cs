using System.Globalization;

namespace Talvotec.App.Core.Helpers
{
    public static class LocalizationHelper
    {
        /// <summary>
        /// "NL" when the device's language is Dutch, else "EN".
        /// </summary>
        public static string GetDeviceLanguage()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "nl" ? "NL" : "EN";
        }
    }
}
