/*
 * Fetches a user's studies in a given culture as raw response text through a Refit client on the
 * shared Connection HttpClient. An ArgumentNullException yields an empty string. Any other failure
 * is reported with the user id and culture, then rethrown with its original stack trace.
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
    public class StudyService : IStudyService
    {
        private readonly IStudyService _service;
        private readonly ILogger<StudyService> _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger<StudyService>();

        public StudyService(IServiceInformationFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            // Created once; every call of this instance goes through the same client.
            _service = RestService.For<IStudyService>(Connection.Instance.HttpClient);
        }

        public async Task<string> GetStudiesForUser(string authHeader, string userId, string culture)
        {
            try
            {
                return await _service.GetStudiesForUser(authHeader, userId, culture).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                // No report is sent here, so an empty string is the only sign of this failure.
                return string.Empty;
            }
            catch (ApiException ex)
            {
                ReportError(ex, userId, culture);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, userId, culture);
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, userId, culture);
                throw;
            }
        }

        private void ReportError(Exception ex, string userId, string culture)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId,
                ["Culture"] = culture
            });
        }
    }
}
