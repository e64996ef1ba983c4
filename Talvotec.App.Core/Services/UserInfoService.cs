/*
 * Retrieves basic information for a user as raw response text through a Refit client on the shared
 * Connection HttpClient. An ArgumentNullException returns an empty string with no report. Any
 * other failure is logged with the user id and rethrown.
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
    public class UserInfoService : IUserInfoService
    {
        private readonly IUserInfoService _service;
        private readonly ILogger<UserInfoService> _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger<UserInfoService>();

        public UserInfoService(IServiceInformationFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            // Built once here and reused by every call of this instance.
            _service = RestService.For<IUserInfoService>(Connection.Instance.HttpClient);
        }

        public async Task<string> GetBasicInfoForUser(string authHeader, string userId)
        {
            try
            {
                return await _service.GetBasicInfoForUser(authHeader, userId).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                // Swallowed quietly; callers only see an empty string.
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

        private void ReportError(Exception ex, string userId)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId
            });
        }
    }
}
