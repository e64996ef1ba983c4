// Stand-in for the app's MSAL sign-in: asks the stand-in Backend's /token for the account given
// on the command line, then fills Authentication.Instance as the real sign-in does.
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Interfaces;
using Talvotec.Stubs.Host;
using Xamarin.Forms;

[assembly: Dependency(typeof(BackendAuthenticator))]
namespace Talvotec.Stubs.Host
{
    public class BackendAuthenticator : IAuthenticator
    {
        public static string Account { get; set; }

        public async Task SignInAsync()
        {
            using var client = new HttpClient { BaseAddress = new Uri(Settings.ApiUrl) };
            var response = await client.PostAsJsonAsync("token", new { account = Account }).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            var token = JsonNode.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            Authentication.Instance.SignedIn((string)token["accessToken"], DateTimeOffset.Parse((string)token["expiresOn"]), (string)token["account"]);
        }
    }
}
