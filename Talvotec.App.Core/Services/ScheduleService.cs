/*
 * Fetches schedule data through a Refit client on the shared Connection HttpClient and returns
 * each response body as a string: classes, courses, activities of one class or course from a given
 * time, and a user's activities. Every method follows the same pattern. An ArgumentNullException
 * becomes an empty string with no report, and any other exception is sent to analytics and
 * rethrown. Three ReportError overloads choose the context attached: nothing for the class and
 * course lists, the id, start time and query for activity lookups, and the user id and culture for
 * user activities.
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
    public class ScheduleService : IScheduleService
    {
        private readonly IScheduleService _service;
        private readonly ILogger<ScheduleService> _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger<ScheduleService>();

        public ScheduleService(IServiceInformationFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            // The client is built once per instance over the shared Connection HttpClient and
            // reused by all five methods.
            _service = RestService.For<IScheduleService>(Connection.Instance.HttpClient);
        }

        public async Task<string> GetClasses(string authHeader)
        {
            try
            {
                // Only the auth header goes in, so a failure here is reported through the overload
                // that attaches no properties.
                return await _service.GetClasses(authHeader).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                return string.Empty;
            }
            catch (ApiException ex)
            {
                ReportError(ex);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex);
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex);
                throw;
            }
        }

        public async Task<string> GetCourses(string authHeader)
        {
            try
            {
                return await _service.GetCourses(authHeader).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                return string.Empty;
            }
            catch (ApiException ex)
            {
                ReportError(ex);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex);
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex);
                throw;
            }
        }

        /// <summary>
        /// fromTime is passed through unchanged as a long; errors carry the class id, start time
        /// and query. The route goes out unescaped for the sake of the query, so the id is escaped
        /// once more here and reaches the service as it is.
        /// </summary>
        public async Task<string> GetClassActivities(string authHeader, string classId, long fromTime, string query)
        {
            try
            {
                // A null classId makes Uri.EscapeDataString throw ArgumentNullException before any
                // request; the catch below turns that into an unreported empty string. Escaping
                // turns "A 1/B" into "A%201%2FB".
                return await _service.GetClassActivities(authHeader, Uri.EscapeDataString(classId), fromTime, query).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                return string.Empty;
            }
            catch (ApiException ex)
            {
                // The report carries the id exactly as the caller passed it, before escaping.
                ReportError(ex, classId, fromTime, query);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, classId, fromTime, query);
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, classId, fromTime, query);
                throw;
            }
        }

        public async Task<string> GetCourseActivities(string authHeader, string courseId, long fromTime, string query)
        {
            try
            {
                // The course id gets the same escaping and null handling as the class id above, so
                // a null courseId also returns an empty string.
                return await _service.GetCourseActivities(authHeader, Uri.EscapeDataString(courseId), fromTime, query).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                return string.Empty;
            }
            catch (ApiException ex)
            {
                ReportError(ex, courseId, fromTime, query);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, courseId, fromTime, query);
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, courseId, fromTime, query);
                throw;
            }
        }

        public async Task<string> GetActivitiesForUser(string authHeader, string userId, string culture)
        {
            try
            {
                // The user id and culture go through unescaped, unlike the class and course ids.
                return await _service.GetActivitiesForUser(authHeader, userId, culture).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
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

        private void ReportError(Exception ex)
        {
            AnalyticsManager.TrackError(_logger, ex);
        }

        private void ReportError(Exception ex, string id, long fromTime, string query)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>()
            {
                ["Class/Course"] = id,
                ["FromTime"] = fromTime.ToString(),
                ["Query"] = query
            });
        }

        private void ReportError(Exception ex, string userId, string culture)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId,
                ["Culture"] = culture,
            });
        }
    }
}
