/*
 * Fetches news items as raw response text through a Refit client on the shared Connection
 * HttpClient, optionally only items that have not expired. Errors are reported with the user id,
 * the expiry flag and the culture, then rethrown. An ArgumentNullException yields an empty string.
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
    public class NewsService : INewsService
    {
        private readonly INewsService _service;
        private readonly ILogger<NewsService> _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger<NewsService>();

        public NewsService(IServiceInformationFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            _service = RestService.For<INewsService>(Connection.Instance.HttpClient);
        }

        public async Task<string> GetNewsItems(string authHeader, string userId, string culture, bool onlyNotExpired)
        {
            try
            {
                return await _service.GetNewsItems(authHeader, userId, culture, onlyNotExpired).ConfigureAwait(false);
            }
            catch (ArgumentNullException)
            {
                // This path sends no analytics report, so an empty result leaves no trace in the
                // logs.
                return string.Empty;
            }
            catch (ApiException ex)
            {
                ReportError(ex, userId, onlyNotExpired, culture);
                throw;
            }
            catch (HttpRequestException ex)
            {
                ReportError(ex, userId, onlyNotExpired, culture);
                throw;
            }
            catch (Exception ex)
            {
                ReportError(ex, userId, onlyNotExpired, culture);
                throw;
            }
        }

        private void ReportError(Exception ex, string userId, bool onlyNotExpired, string culture)
        {
            AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
            {
                ["UserId"] = userId,
                ["OnlyNotExpired"] = onlyNotExpired.ToString(),
                ["Culture"] = culture
            });
        }
    }
}
