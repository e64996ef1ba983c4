using System;
using System.IO;

namespace Talvotec.App.Core.Helpers
{
    /// <summary>
    /// The device's own settings and the base addresses of the web services.
    /// </summary>
    public static class Settings
    {
        private const string DefaultUrl = "http://localhost:5080/";

        public static string ApiUrl => Environment.GetEnvironmentVariable("TALVOTEC_API_URL") ?? DefaultUrl;
        public static string AppSettingsUrl => Environment.GetEnvironmentVariable("TALVOTEC_APPSETTINGS_URL") ?? DefaultUrl;
        public static string RoosterFunctionsUrl => Environment.GetEnvironmentVariable("TALVOTEC_ROOSTERFUNCTIONS_URL") ?? DefaultUrl;

        /// <summary>
        /// The app's registration for the sign-in (placeholders); the Android manifest's MSAL
        /// redirect scheme is "msal" followed by the client id.
        /// </summary>
        public const string MsalClientId = "00000000-0000-0000-0000-000000000000";
        public static readonly string[] MsalScopes = { "api://00000000-0000-0000-0000-000000000000/access_as_user" };

        /// <summary>
        /// The app's data folder, which holds the device id and the cache files; made when it is missing.
        /// </summary>
        public static string DataFolder => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        private static readonly Lazy<Guid> _deviceId = new Lazy<Guid>(LoadOrCreateDeviceID);

        /// <summary>
        /// Made once and kept in the app's data folder, so every start finds the same cache file.
        /// </summary>
        public static Guid DeviceID => _deviceId.Value;

        private static Guid LoadOrCreateDeviceID()
        {
            var path = Path.Combine(DataFolder, "DeviceID");
            if (File.Exists(path) && Guid.TryParse(File.ReadAllText(path), out var deviceId))
                return deviceId;
            deviceId = Guid.NewGuid();
            File.WriteAllText(path, deviceId.ToString());
            return deviceId;
        }
    }
}
