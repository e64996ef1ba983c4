/*
 * Asks the remote service to register the logged-in user and send a mail, passing the auth header,
 * device language and the user's full name, and returns the msg text from the JSON reply. When the
 * device is offline or authentication is not valid, it returns the literal "No connection" without
 * calling the service.
 */
using System;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Talvotec.App.Core.Providers
{
    public class RoosterFunctionsProvider
    {
        private readonly RoosterFunctionsService _roosterFunctionsService;
        private readonly ILogger<RoosterFunctionsProvider> _logger = ApplicationInsights.GetLoggerFactory().CreateLogger<RoosterFunctionsProvider>();

        public RoosterFunctionsProvider(RoosterFunctionsService roosterFunctionsService)
        {
            _roosterFunctionsService = roosterFunctionsService;
        }

        public async System.Threading.Tasks.Task<String> RoosterRegisterAndSendMailAsync()
        {
            var result = "";
            var json = string.Empty;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid)
                {
                    json = await _roosterFunctionsService.RoosterRegisterAndSendMail(Authentication.Instance.AuthHeader, LocalizationHelper.GetDeviceLanguage(), Authentication.Instance.LoggedInUserFullName).ConfigureAwait(false);
                    // The reply is parsed without a typed model, so msg is looked up at run time;
                    // a reply that is not valid JSON throws JsonException and is tracked below.
                    dynamic response = JsonConvert.DeserializeObject(json);
                    result = response.msg;
                }
                else
                    result = "No connection";
            }
            catch (JsonException jsonException)
            {
                // Payload and user id are recorded before the exception is rethrown unchanged to
                // the caller.
                AnalyticsManager.TrackError(_logger, jsonException, new System.Collections.Generic.Dictionary<string, string>
                {
                    {"Json", json},
                    {"UserId", Authentication.Instance.LoggedInUser}
                });
                throw;
            }
            catch (Exception)
            {
                throw;
            }
           
            return result;
        }

    }
}
