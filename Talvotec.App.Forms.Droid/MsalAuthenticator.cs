/*
 * Gets an access token through MSAL and stores it, with its expiry and account name, in
 * Authentication.Instance. SignInAsync first tries the first cached account silently, and only
 * when MSAL demands user interaction does it run the interactive flow on MainActivity.Instance.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Interfaces;
using Talvotec.App.Forms.Droid;
using Xamarin.Forms;

[assembly: Dependency(typeof(MsalAuthenticator))]
namespace Talvotec.App.Forms.Droid
{
    /// <summary>
    /// Signs in with MSAL: silently with the cached account, else interactively in the browser,
    /// whose result MainActivity.OnActivityResult hands back.
    /// </summary>
    public class MsalAuthenticator : IAuthenticator
    {
        /// <summary>
        /// One static client for the process, so every SignInAsync call shares its account and
        /// token cache.
        /// </summary>
        private static readonly IPublicClientApplication Client = PublicClientApplicationBuilder
            .Create(Settings.MsalClientId)
            .WithRedirectUri($"msal{Settings.MsalClientId}://auth")
            .Build();

        public async Task SignInAsync()
        {
            AuthenticationResult result;
            try
            {
                // With no cached account this is null, and the silent call then throws
                // MsalUiRequiredException, which sends control to the interactive branch.
                var account = (await Client.GetAccountsAsync().ConfigureAwait(false)).FirstOrDefault();
                result = await Client.AcquireTokenSilent(Settings.MsalScopes, account).ExecuteAsync().ConfigureAwait(false);
            }
            catch (MsalUiRequiredException)
            {
                // Any other exception, from either branch, is not caught and reaches the caller of
                // SignInAsync.
                result = await Client.AcquireTokenInteractive(Settings.MsalScopes)
                    .WithParentActivityOrWindow(MainActivity.Instance)
                    .ExecuteAsync().ConfigureAwait(false);
            }

            Authentication.Instance.SignedIn(result.AccessToken, result.ExpiresOn, result.Account.Username);
        }
    }
}
