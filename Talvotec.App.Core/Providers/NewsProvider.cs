/*
 * Supplies news items split into two kinds by NewsType: items whose MessageType is "Nieuwsbericht"
 * and all other items. The External path, when online and authenticated, downloads the full feed
 * and strips img tags from each item's content. It then replaces the whole cached news list,
 * persists it and answers by reading the cache back. Both paths therefore filter and limit the
 * same way through GetRepositoryNews. Offline or unauthenticated External calls return an empty
 * list and keep the old cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Model.Domain;
using Talvotec.App.Core.Model.News;
using Talvotec.App.Core.Services;
using static Talvotec.App.Core.Storage.Repository;
using Repository = Talvotec.App.Core.Storage.Repository;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Talvotec.App.Core.Providers
{
    public class NewsProvider
    {
        private readonly NewsService _newsService;
        private readonly ILogger<NewsProvider> _logger = ApplicationInsights.GetLoggerFactory().CreateLogger<NewsProvider>();

        public NewsProvider(NewsService newsService)
        {
            _newsService = newsService;
        }

        /// <summary>
        /// limit is applied with Take, so 0 or a negative value gives an empty list and a value
        /// above the match count gives every match.
        /// </summary>
        public async System.Threading.Tasks.Task<List<NewsModel>> GetNewsItemsAsync(Source source, NewsType type, int limit)
        {
            var result = new List<NewsModel>();
            var json = string.Empty;

            try
            {
                switch (source)
                {
                    case Source.Internal:
                        result = GetRepositoryNews(type, limit);
                        break;
                    case Source.External:
                        {
                            if (Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid)
                            {
                                json = await _newsService.GetNewsItems(Authentication.Instance.AuthHeader, Authentication.Instance.LoggedInUser, LocalizationHelper.GetDeviceLanguage(), true).ConfigureAwait(false);
                                // pubDate, WH_endDate and WH_lastmodified are ISO dates, parsed
                                // whatever the device culture; an item without an end date does not
                                // end, and any other missing or malformed date throws.
                                var serviceResults = JsonConvert.DeserializeObject<List<NewsInfoModel>>(json)
                                    .Select(x => new NewsModel
                                    {
                                        Id = x.id,
                                        Title = x.title,
                                        Lead = x.WH_lead,
                                        Content = HtmlFilter(x.content),
                                        PublicationDate = DateTime.Parse(x.pubDate, CultureInfo.InvariantCulture),
                                        EndDate = x.WH_endDate != null ? DateTime.Parse(x.WH_endDate, CultureInfo.InvariantCulture) : DateTime.MaxValue,
                                        LastModifiedDate = DateTime.Parse(x.WH_lastmodified, CultureInfo.InvariantCulture),
                                        AnnouncementType = x.WH_announcementtype,
                                        MessageType = x.WH_messagetype,
                                        Source = x.WH_source,
                                        Urgent = x.WH_urgent,
                                        NumberOfComments = x.WH_numberOfComments,
                                        Synchronized = DateTime.UtcNow
                                    }).ToList();

                                // The whole feed, of both kinds, replaces the cache whatever type
                                // was requested; type and limit act only when reading back.
                                ReplaceNewsInCache(serviceResults);
                                // Reading back from the cache gives External callers the same
                                // filter, order and limit as Internal ones. For example, limit 5
                                // with 8 fetched news items returns the first 5 in feed order.
                                result = GetRepositoryNews(type, limit);
                            }

                            break;
                        }
                    default:
                        result = new List<NewsModel>();
                        break;
                    
                }
            }
            catch (JsonException jsonException)
            {
                // Unlike course results there is no isat, so only payload, user and device
                // language are attached before rethrowing.
                AnalyticsManager.TrackError(_logger, jsonException, new Dictionary<string, string>
                {
                    {"Json", json},
                    {"UserId", Authentication.Instance.LoggedInUser},
                    {"Culture", LocalizationHelper.GetDeviceLanguage()}
                });
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Counts cached items only, without a network call. The two branches split the cache, so
        /// the NewsItem count plus the count for any other type equals the total.
        /// </summary>
        public int GetNumberOfCurrentNewsItems(NewsType type)
        {

            if (type == NewsType.NewsItem)
                return TalvotecData.News.Count(x => x.MessageType == "Nieuwsbericht");
            return TalvotecData.News.Count(x => x.MessageType != "Nieuwsbericht");
        }

        /// <summary>
        /// Only img elements are passed for removal; the rest of the content is handed to
        /// HtmlHelper as is.
        /// </summary>
        private string HtmlFilter(string html)
        {
            return HtmlHelper.RemoveTagFromHtml(html, "img");
        }

        /// <summary>
        /// Where keeps cache order, and Take then keeps the first limit matches; any type other
        /// than NewsItem selects the non-"Nieuwsbericht" items.
        /// </summary>
        private List<NewsModel> GetRepositoryNews(NewsType type, int limit)
        {
            if (type == NewsType.NewsItem)
                return TalvotecData.News.Where(x => x.MessageType == "Nieuwsbericht").Take(limit).ToList();
            else
                return TalvotecData.News.Where(x => x.MessageType != "Nieuwsbericht").Take(limit).ToList();
        }

        private void ReplaceNewsInCache(List<NewsModel> serviceResults)
        {
            // The service list becomes the cache by reference, and every earlier item absent from
            // the feed is dropped before the app cache is saved.
            TalvotecData.News = serviceResults;
            Repository.SaveAppCache();
        }
    }
}
