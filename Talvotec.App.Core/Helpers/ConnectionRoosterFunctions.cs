using System;
using System.Net.Http;

namespace Talvotec.App.Core.Helpers
{
    /// <summary>
    /// The one HttpClient of the timetable functions, on its base address from Settings.
    /// </summary>
    public class ConnectionRoosterFunctions
    {
        public static ConnectionRoosterFunctions Instance { get; } = new ConnectionRoosterFunctions();

        public HttpClient HttpClient { get; } = new HttpClient { BaseAddress = new Uri(Settings.RoosterFunctionsUrl) };
    }
}
