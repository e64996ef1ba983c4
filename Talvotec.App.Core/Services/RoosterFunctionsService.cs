/*
 * Calls the rooster register-and-send-mail function through a Refit client bound to the HttpClient
 * of ConnectionRoosterFunctions rather than Connection. It returns the raw response text. Each
 * failure except ArgumentNullException is logged with the user id and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Refit;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Interfaces;

namespace Talvotec.App.Core.Services
{
    public class RoosterFunctionsService : IRoosterFunctionsService
    {
        private readonly IRoosterFunctionsService _service;
        private readonly ILogger<RoosterFunctionsService> _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger<RoosterFunctionsService>();

        public RoosterFunctionsService(IServiceInformationFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));
            // The HttpClient is captured once here, so every later call goes through this same
            // instance.
            _service = RestService.For<IRoosterFunctionsService>(ConnectionRoosterFunctions.Instance.HttpClient);
        }

        /// <summary>
        /// Returns raw response text, or empty on ArgumentNullException; an HTTP error status is
        /// reported with the user id and rethrown.
        /// </summary>
        public async Task<string> RoosterRegisterAndSendMail(string authHeader, string culture, string userId)
        {
            try
            {
                return await _service.RoosterRegisterAndSendMail(authHeader, culture, userId).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                // Swallowed without an analytics report; the caller only sees an empty string.
                return string.Empty;
            }
            catch (ApiException ex)
            {
                ReportError(ex, userId);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, userId);
                // Transport and unexpected failures are reported the same way, with the user id,
                // before rethrowing.
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, userId);
                throw;
            }
        }

        private void ReportError(Exception ex, string userId)
        {
            // Only the user id is attached; the culture and the auth header are left out of the
            // report.
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId
            });
        }
    }
}
