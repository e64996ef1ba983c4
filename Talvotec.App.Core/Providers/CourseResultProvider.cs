/*
 * Fetches a student's course results for one isat value, either from the in-memory app cache or
 * from the remote course result service. The External path calls the service only when the device
 * has internet and authentication is valid. Otherwise it returns an empty list and leaves the
 * cache alone. Fetched JSON is mapped to CourseResultModel items, which overwrite the cached list
 * for that isat before the whole app cache is saved. JSON parse failures are reported with the raw
 * payload and request context, then rethrown; other exceptions pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Model.CourseResult;
using Talvotec.App.Core.Model.Domain;
using Talvotec.App.Core.Services;
using static Talvotec.App.Core.Storage.Repository;
using Repository = Talvotec.App.Core.Storage.Repository;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Talvotec.App.Core.Providers
{
    public class CourseResultProvider
    {
        private readonly CourseResultService _courseResultService;
        private readonly ILogger<CourseResultProvider> _logger = ApplicationInsights.GetLoggerFactory().CreateLogger<CourseResultProvider>();

        public CourseResultProvider(CourseResultService courseResultService)
        {
            _courseResultService = courseResultService;
        }

        /// <summary>
        /// For Internal, the list returned is the one held in TalvotecData, not a copy. For
        /// External, it is the freshly mapped list, which is also the object now stored in the
        /// cache.
        /// </summary>
        public async System.Threading.Tasks.Task<List<CourseResultModel>> GetCourseResultsAsync(Source source, string isat)
        {
            var result = new List<CourseResultModel>();
            // Declared outside the try so the JsonException handler can attach the raw payload; it
            // stays empty if the failure happens before the service replies.
            var json = string.Empty;
            try
            {
                switch (source)
                {
                    case Source.Internal:
                        result = GetRepositoryResults(isat);
                        break;
                    case Source.External:
                        {
                            // Offline or unauthenticated calls fall through with the empty list,
                            // so callers cannot tell "no results" apart from "not fetched".
                            if (Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid)
                            {
                                json = await _courseResultService.GetCourseResults(Authentication.Instance.AuthHeader, Authentication.Instance.LoggedInUser, isat, LocalizationHelper.GetDeviceLanguage()).ConfigureAwait(false);
                                // Only passed courses get a score: result is preferred and grade
                                // is used when result is exactly "", e.g. passed, result "" and
                                // grade "8" give "8", while not passed gives "". A malformed
                                // WH_testdate throws FormatException, which skips the JSON
                                // tracking and leaves through the generic catch.
                                result = JsonConvert.DeserializeObject<List<CourseResultInfoModel>>(json)
                                    .Select(x => new CourseResultModel
                                    {
                                        CourseId = x.course.id,
                                        Score = x.passed
                                                ? x.result == "" ? x.grade : x.result
                                                : "",
                                        CourseName = x.course.name,
                                        CourseAbbreviation = x.course.abbr,
                                        CourseEcts = x.course.ects,
                                        Final = x.WH_final,
                                        TestDate = x.WH_testdate != null ? (DateTime?)DateTime.Parse(x.WH_testdate, CultureInfo.InvariantCulture) : null,
                                        Isat = isat,
                                        Passed = x.passed,
                                        HasResult = x.WH_hasresult,
                                        Synchronized = DateTime.UtcNow
                                    }).ToList();

                                // Runs only after every item mapped, so a failed parse never
                                // touches the cache.
                                MergeInCache(isat, result);
                            }

                            break;
                        }
                    default:
                        result = new List<CourseResultModel>();
                        break;
                }
            }
            catch (JsonException jsonException)
            {
                // Payload, user, isat and device language are sent so the failing response can be
                // reproduced; the bare throw keeps the original stack trace.
                AnalyticsManager.TrackError(_logger, jsonException, new Dictionary<string, string>
                {
                    {"Json", json},
                    {"UserId", Authentication.Instance.LoggedInUser},
                    {"Isat", isat},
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

        private List<CourseResultModel> GetRepositoryResults(string isat)
        {
            // An unknown isat yields a new empty list that is not stored in the cache.
            if (TalvotecData.CourseResults.ContainsKey(isat))
                return TalvotecData.CourseResults[isat];
            return new List<CourseResultModel>();
        }

        private void MergeInCache(string isat, List<CourseResultModel> serviceCourseResults)
        {
            // The service list replaces the entry outright, so courses missing from the response
            // disappear from the cache; the full app cache is then persisted.
            TalvotecData.CourseResults[isat] = serviceCourseResults;
            Repository.SaveAppCache();
        }
    }
}
