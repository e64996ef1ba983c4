using System;

namespace Talvotec.App.Core.Helpers
{
    /// <summary>
    /// The signed-in account of this app, filled by the platform's sign-in (IAuthenticator).
    /// </summary>
    public class Authentication
    {
        public static Authentication Instance { get; } = new Authentication();

        private string _accessToken;
        private DateTimeOffset _expiresOn;

        /// <summary>
        /// The account name, e.g. "s123456@talvotec.nl".
        /// </summary>
        public string LoggedInUserFullName { get; private set; }

        /// <summary>
        /// The part of the account name before the "@", the user id in the service routes.
        /// </summary>
        public string LoggedInUser => LoggedInUserFullName?.Split('@')[0];

        public bool Valid => !string.IsNullOrEmpty(_accessToken) && _expiresOn > DateTimeOffset.UtcNow;

        public string AuthHeader => $"Bearer {_accessToken}";

        public void SignedIn(string accessToken, DateTimeOffset expiresOn, string accountName)
        {
            _accessToken = accessToken;
            _expiresOn = expiresOn;
            LoggedInUserFullName = accountName;
        }
    }
}
