using System;
using System.Net.Http;

namespace Talvotec.App.Core.Helpers
{
    /// <summary>
    /// The one HttpClient of the main web service, on its base address from Settings.
    /// </summary>
    public class Connection
    {
        public static Connection Instance { get; } = new Connection();

        public HttpClient HttpClient { get; } = new HttpClient { BaseAddress = new Uri(Settings.ApiUrl) };
    }
}
