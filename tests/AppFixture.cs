using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Talvotec.App.Core.Helpers;
using Talvotec.Helper.Extensions;
using Talvotec.Stubs.Host;
using Xamarin.Essentials;
using Xunit;

namespace Talvotec.Tests
{
    /// <summary>
    /// The Backend in-process on data.json (lesson times made relative to today), an isolated data
    /// folder, and the real App started by stubs/Host as the signed-in test student.
    /// </summary>
    public class AppFixture : IAsyncLifetime
    {
        public const string Account = "s100001@talvotec.nl";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "talvotec-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The App's local data folder, which does not exist before the App starts, as for a new user.
        /// </summary>
        public string DataFolder => Path.Combine(_folder, "data");
        public Talvotec.App.Forms.App App { get; private set; }
        public bool SignedInAtStart { get; private set; }
        private WebApplication _backend;

        public async Task InitializeAsync()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://localhost:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            foreach (var name in new[] { "TALVOTEC_API_URL", "TALVOTEC_APPSETTINGS_URL", "TALVOTEC_ROOSTERFUNCTIONS_URL" })
                Environment.SetEnvironmentVariable(name, url);

            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            foreach (var lesson in data["lessons"].AsArray())
            {
                var day = DateTime.Today.AddDays((int)lesson["day"]);
                lesson["starttijd"] = (long)day.Add(TimeSpan.Parse((string)lesson["from"])).GetUnixEpoch();
                lesson["eindtijd"] = (long)day.Add(TimeSpan.Parse((string)lesson["till"])).GetUnixEpoch();
                lesson["roosterdatum"] = day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            Directory.CreateDirectory(_folder);
            var dataFile = Path.Combine(_folder, "backend.json");
            File.WriteAllText(dataFile, data.ToJsonString());
            _backend = Stubs.Backend.Program.Create(dataFile, new[] { "--urls", url });
            await _backend.StartAsync();

            BackendAuthenticator.Account = Account;
            App = Stubs.Host.Program.Start();
            await App.Started;
            SignedInAtStart = Authentication.Instance.Valid;
        }

        public async Task DisposeAsync()
        {
            await _backend.StopAsync();
        }

        /// <summary>
        /// Signs in as another account of the data, as the sign-in would.
        /// </summary>
        public static Task SignInAsAsync(string account)
        {
            BackendAuthenticator.Account = account;
            return new BackendAuthenticator().SignInAsync();
        }

        /// <summary>
        /// Runs the action with the device offline, then online again.
        /// </summary>
        public static async Task OfflineAsync(Func<Task> action)
        {
            Connectivity.NetworkAccess = NetworkAccess.None;
            try { await action(); }
            finally { Connectivity.NetworkAccess = NetworkAccess.Internet; }
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
