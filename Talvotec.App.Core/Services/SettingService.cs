/*
 * Reads all of a user's settings, reads one setting, or writes one setting value through a Refit
 * client on the shared Connection HttpClient, and each returns the response text. An
 * ArgumentNullException during a call returns an empty string, so an empty result from PutSetting
 * can come from that case or from an empty response body. Other failures are reported with the
 * user id, setting id and value that the method has, then rethrown.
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
    public class SettingService : ISettingService
    {
        private readonly ISettingService _service;
        private readonly ILogger<SettingService> _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger<SettingService>();

        public SettingService(IServiceInformationFactory factory)
        {
            // A null factory fails construction at once, before any client is built.
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            // The client is built once and shared by all three methods of this instance.
            _service = RestService.For<ISettingService>(Connection.Instance.HttpClient);
        }

        public async Task<string> GetAllSettings(string authHeader, string userId)
        {
            try
            {
                return await _service.GetAllSettings(authHeader, userId).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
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
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, userId);
                throw;
            }
        }

        public async Task<string> GetSetting(string authHeader, string userId, string settingId)
        {
            try
            {
                return await _service.GetSetting(authHeader, userId, settingId).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                return string.Empty;
            }
            catch (ApiException ex)
            {
                ReportError(ex, userId, settingId);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, userId, settingId);
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, userId, settingId);
                throw;
            }
        }

        public async Task<string> PutSetting(string authHeader, string userId, string settingId, string value)
        {
            try
            {
                // The value is passed through exactly as the caller gives it, with no trimming or
                // conversion.
                return await _service.PutSetting(authHeader, userId, settingId, value).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                return string.Empty;
            }
            catch (ApiException ex)
            {
                // This report includes the written value itself, so whatever the caller stores
                // also reaches analytics when the write fails.
                ReportError(ex, userId, settingId, value);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, userId, settingId, value);
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, userId, settingId, value);
                throw;
            }
        }

        /// <summary>
        /// The three overloads match the three public methods, each attaching every parameter its
        /// method has except the auth header.
        /// </summary>
        private void ReportError(Exception ex, string userId)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId
            });
        }

        private void ReportError(Exception ex, string userId, string settingId)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId,
                ["SettingId"] = settingId
            });
        }
        
        private void ReportError(Exception ex, string userId, string settingId, string value)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId,
                ["SettingId"] = settingId,
                ["Value"] = value
            });
        }
    }
}
