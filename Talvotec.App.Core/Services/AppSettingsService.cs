/*
 * Wraps a Refit client for the app-settings endpoint, built over the HttpClient of
 * ConnectionAppSettings, and implements the same interface, so callers can use it in place of the
 * generated client. Every failure except ArgumentNullException is logged to analytics with the
 * user id and then rethrown.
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
    public class AppSettingsService : IAppSettingsService
    {
        private readonly IAppSettingsService _service;
        private readonly ILogger<AppSettingsService> _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger<AppSettingsService>();

        public AppSettingsService(IServiceInformationFactory factory)
        {
            // A null factory is rejected here with ArgumentNullException.
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            // RestService.For generates the HTTP implementation of the interface; it is created
            // once here and reused for every call.
            _service = RestService
                .For<IAppSettingsService>(ConnectionAppSettings.Instance.HttpClient);
        }

        /// <summary>
        /// Returns the raw JSON body, or an empty string on ArgumentNullException; an HTTP error
        /// status is reported with the user id and rethrown.
        /// </summary>
        public async Task<string> GetAppSettings(string userId)
        {
            try
            {
                return await _service.GetAppSettings(userId).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                return string.Empty;
            }
            catch (ApiException ex)
            {
                ReportError(ex, userId);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, userId);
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
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId
            });
        }
    }
}
