/*
 * Loads the student's study programmes either from TalvotecData.Studies or from the web service in
 * the device language. Each service record is turned into a StudyModel, and the list is sorted by
 * description. A service fetch replaces the cached list and saves the app cache, while an Internal
 * read changes neither.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Model.Domain;
using Talvotec.App.Core.Model.Study;
using Talvotec.App.Core.Services;
using Repository = Talvotec.App.Core.Storage.Repository;
using static Talvotec.App.Core.Storage.Repository;
using Talvotec.Helper.Extensions;

namespace Talvotec.App.Core.Providers
{
    /// <summary>
    /// Fetches the student's enrolled study programmes from the web service and keeps
    /// TalvotecData.Studies in step, saving it to the app cache after each fetch.
    /// </summary>
    public class StudyProvider
    {
        private readonly StudyService _studyService;
        private readonly ILogger<StudyProvider> _logger = ApplicationInsights.GetLoggerFactory().CreateLogger<StudyProvider>();

        public StudyProvider(StudyService studyService)
        {
            _studyService = studyService;
        }

        /// <summary>
        /// Internal returns the cached list. External, when online and authenticated, fetches,
        /// converts and caches the studies. In any other case an empty list is returned and the
        /// cache is left alone.
        /// </summary>
        public async Task<List<StudyModel>> GetStudiesForUserAsync(Source source)
        {
            var results = new List<StudyModel>();
            var json = string.Empty;
            try
            {
                switch (source)
                {
                    case Source.Internal:
                        results = GetRepositoryStudies();
                        break;
                    case Source.External when Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet && Authentication.Instance.Valid:
                        json = await _studyService.GetStudiesForUser(Authentication.Instance.AuthHeader, Authentication.Instance.LoggedInUser, LocalizationHelper.GetDeviceLanguage()).ConfigureAwait(false);
                        // An empty response still reaches ReplaceStudiesInCache, so the cached
                        // studies are cleared.
                        if (!json.IsNullOrEmpty())
                        {
                            var studies = JsonConvert.DeserializeObject<List<StudyInfoModel>>(json);
                            // Each study keeps its isat code and description and is stamped with
                            // the current UTC time as its sync time.
                            results = studies.OrderBy(x => x.WH_study.description).Select(x => new StudyModel { IsatCode = x.WH_study.isatcode, Description = x.WH_study.description, Synchronized = DateTime.UtcNow }).ToList();
                        }
                        ReplaceStudiesInCache(results);
                        break;
                    default:
                        results = new List<StudyModel>();
                        break;
                }
            }
            catch (JsonException e)
            {
                // JSON failures are tracked with the raw response, the user and the device
                // language, then rethrown.
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string> { { "Json", json },
                                                                                       { "UserId", Authentication.Instance.LoggedInUser },
                                                                                       { "Culture", LocalizationHelper.GetDeviceLanguage() }});
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return results;
        }

        

        /// <summary>
        /// Retrieve studies from Repository
        /// </summary>
        List<StudyModel> GetRepositoryStudies()
        {
            return TalvotecData.Studies;
        }

        /// <summary>
        /// Replace the cached studies
        /// </summary>
        void ReplaceStudiesInCache(List<StudyModel> serviceResults)
        {
            // The new list becomes the cached object itself, and the save persists it.
            TalvotecData.Studies = serviceResults;
            Repository.SaveAppCache();
        }
    }
}
