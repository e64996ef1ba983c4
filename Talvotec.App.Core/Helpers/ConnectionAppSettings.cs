using System;
using System.Net.Http;

namespace Talvotec.App.Core.Helpers
{
    /// <summary>
    /// The one HttpClient of the app settings service, on its base address from Settings.
    /// </summary>
    public class ConnectionAppSettings
    {
        public static ConnectionAppSettings Instance { get; } = new ConnectionAppSettings();

        public HttpClient HttpClient { get; } = new HttpClient { BaseAddress = new Uri(Settings.AppSettingsUrl) };
    }
}
