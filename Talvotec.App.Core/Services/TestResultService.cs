/*
 * Fetches test results through a Refit client on the shared Connection HttpClient: either the
 * latest results up to a limit, or all results for an isat and a course abbreviation. Both methods
 * return the response text and turn an ArgumentNullException into an empty string. They report any
 * other failure with their own parameters and then rethrow. The two ReportError overloads differ
 * in parameter count and types, so each call picks the one for its method.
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
    public class TestResultService : ITestResultService
    {
        private readonly ITestResultService _service;
        private readonly ILogger<TestResultService> _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger<TestResultService>();

        public TestResultService(IServiceInformationFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            _service = RestService.For<ITestResultService>(Connection.Instance.HttpClient);
        }

        public async Task<string> GetTestResultsLast(string authHeader, string userId, string culture, int limit)
        {
            try
            {
                // The limit goes to the service unchecked, so zero or negative values are sent as
                // they are.
                return await _service.GetTestResultsLast(authHeader, userId, culture, limit).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                return string.Empty;
            }
            catch (ApiException ex)
            {
                // Reported with the culture and limit, not the isat or course, which this method
                // lacks.
                ReportError(ex, userId, culture, limit);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, userId, culture, limit);
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, userId, culture, limit);
                throw;
            }
        }

        public async Task<string> GetTestResultsAll(string authHeader, string userId, string isat, string courseAbbr,
            string culture)
        {
            try
            {
                return await _service.GetTestResultsAll(authHeader, userId, isat, courseAbbr, culture)
                    .ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                return string.Empty;
            }
            catch (ApiException ex)
            {
                // The course abbreviation is stored under the key "Course".
                ReportError(ex, userId, isat, courseAbbr, culture);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, userId, isat, courseAbbr, culture);
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, userId, isat, courseAbbr, culture);
                throw;
            }
        }

        private void ReportError(Exception ex, string userId, string culture, int limit)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId,
                ["Culture"] = culture,
                ["Limit"] = limit.ToString()
            });
        }

        private void ReportError(Exception ex, string userId, string isat, string courseAbbr, string culture)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId,
                ["Isat"] = isat,
                ["Course"] = courseAbbr,
                ["Culture"] = culture
            });
        }
    }
}
