/*
 * Forwards course-result requests to a Refit client over the shared Connection HttpClient and
 * returns the response body as a string. Failures are reported to analytics with the user id, isat
 * and culture and then rethrown. An ArgumentNullException produces an empty string instead.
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
    public class CourseResultService : ICourseResultService
    {
        private readonly ICourseResultService _service;
        private readonly ILogger<CourseResultService> _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger<CourseResultService>();

        public CourseResultService(IServiceInformationFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            // Built once per instance; every call reuses this client and the shared HttpClient
            // behind it.
            _service = RestService.For<ICourseResultService>(Connection.Instance.HttpClient);
        }

        public async Task<string> GetCourseResults(string authHeader, string userId, string isat, string culture)
        {
            try
            {
                // With no ConfigureAwait(false), the code after this await resumes on the caller's
                // captured context, if there is one.
                return await _service.GetCourseResults(authHeader, userId, isat, culture);
            }
            catch (ArgumentNullException)
            {
                return string.Empty;
            }
            catch (ApiException ex)
            {
                // HTTP error statuses are reported and rethrown.
                ReportError(ex, userId, isat, culture);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, userId, isat, culture);
                // HttpRequestException covers transport failures such as a lost connection; it
                // gets the same report as a status error.
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, userId, isat, culture);
                throw;
            }
        }

        private void ReportError(Exception ex, string userId, string isat, string culture)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId,
                ["Isat"] = isat,
                ["Culture"] = culture
            });
        }
    }
}
