/*
 * Supplies test results from the in-memory cache in Repository.TalvotecData for Source.Internal,
 * or from TestResultService for Source.External. There are two flows: the latest results across
 * courses, and all results for one course. An external fetch runs only with internet access and a
 * valid Authentication session; otherwise it returns an empty list and leaves the cache alone.
 * Fetched JSON is mapped to domain models, stamped with the UTC sync time, written into the cache
 * and persisted with Repository.SaveAppCache, and JSON errors are logged with the raw payload
 * before being rethrown.
 */
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Talvotec.App.Core.Model.Domain;
using Talvotec.App.Core.Services;
using static Talvotec.App.Core.Storage.Repository;
using Repository = Talvotec.App.Core.Storage.Repository;
using Talvotec.App.Core.Model.TestResult;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Talvotec.App.Core.Providers
{
    public class TestResultProvider
    {
        private readonly TestResultService _testresultService;
        /// <summary>
        /// Each provider instance builds its own logger factory through
        /// ApplicationInsights.GetLoggerFactory.
        /// </summary>
        private readonly ILogger<TestResultProvider> _logger = ApplicationInsights.GetLoggerFactory().CreateLogger<TestResultProvider>();

        public TestResultProvider(TestResultService testresultService)
        {
            _testresultService = testresultService;
        }

        /// <summary>
        /// The filter runs after the limit, so the result can be shorter than limit. For example,
        /// with limit 5 and two of the five results in isatCodesToShow, two come back.
        /// isatCodesToShow must not be null if any result is returned.
        /// </summary>
        public async Task<List<LastTestResultModel>> GetLastTestResultsAsyncFiltered(Source source, int limit, List<string> isatCodesToShow)
        {
            return (await GetLastTestResultsAsync(source, limit)
                .ConfigureAwait(false))
                .Where(x => isatCodesToShow.Contains(x.IsatCode)).ToList();
        }

        public async Task<List<LastTestResultModel>> GetLastTestResultsAsync(Source source, int limit)
        {
            var results = new List<LastTestResultModel>();
            // Declared outside the try so the JSON catch can log the raw payload; it stays empty
            // on the cached path.
            string json = string.Empty;

            try
            {
                switch (source)
                {
                    case Source.Internal:
                        // Reads the cache only, with no network call and no save.
                        results = GetRepositoryLastTestResults(limit);
                        break;
                    case Source.External:
                        // When offline or unauthenticated, results stays empty and the cache is
                        // not touched, so the caller gets the same empty list as when there are no
                        // results.
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid)
                        {
                            json = await _testresultService
                                .GetTestResultsLast(
                                Authentication.Instance.AuthHeader,
                                Authentication.Instance.LoggedInUser,
                                LocalizationHelper.GetDeviceLanguage(), limit)
                                .ConfigureAwait(false);

                            // Result falls back to grade only when result is exactly empty; a null
                            // result stays null. For example, result "" with grade "7.5" gives
                            // "7.5". A null testdate gives a null Date, and any other value is
                            // parsed with the invariant culture. An unparsable date throws
                            // FormatException, which the JSON catch does not log. Every item needs
                            // course and WH_study present.
                            results = JsonConvert.DeserializeObject<List<LastTestResultInfoModel>>(json).Select(x => new LastTestResultModel
                            {
                                Id = x.id,
                                Result = (x.result == "") ? x.grade : x.result,
                                Name = x.description,
                                Date = x.testdate != null ? DateTime.Parse(x.testdate, CultureInfo.InvariantCulture) : default(DateTime?),
                                Abbreviation = x.course.abbr,
                                Final = x.WH_final,
                                IsatCode = x.WH_study.isatcode,
                                Synchronized = DateTime.UtcNow
                            }).ToList();

                            // Replaces the whole cached list with the latest fetch and saves it
                            // to storage, like the per-course cache.
                            ReplaceLastTestResultsInCache(results);
                        }
                        break;
                    // Any other Source value yields an empty list.
                    default:
                        results = new List<LastTestResultModel>();
                        break;
                }
            }
            catch (JsonException e)
            {
                // The payload, user, limit and device language are passed with the error so the
                // failing response can be inspected.
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string>
                {
                    { "Json", json },
                    { "UserId", Authentication.Instance.LoggedInUser },
                    { "Limit", limit.ToString() },
                    { "Culture", LocalizationHelper.GetDeviceLanguage() }
                });
                throw;
            }
            catch (Exception)
            {
                // Every other exception reaches the caller without being logged.
                throw;
            }

            return results;
        }

        private List<LastTestResultModel> GetRepositoryLastTestResults(int limit)
        {
            // Take copies up to limit items into a new list. A limit larger than the cache returns
            // everything, and zero or less returns nothing.
            return TalvotecData.LastTestResults.Take(limit).ToList();
        }

        private void ReplaceLastTestResultsInCache(List<LastTestResultModel> serviceResults)
        {
            // The stored list is the same instance returned to the caller, so changes the caller
            // makes to it show up in the cache.
            TalvotecData.LastTestResults = serviceResults;
            Repository.SaveAppCache();
        }

        /// <summary>
        /// Works like GetLastTestResultsAsync, but results are cached per course abbreviation.
        /// </summary>
        public async Task<List<TestResultModel>> GetTestResultsAsync(Source source, string isat, string courseAbbr)
        {
            var results = new List<TestResultModel>();
            string json = string.Empty;
            try
            {
                switch (source)
                {
                    case Source.Internal:
                        // The cache is keyed by course abbreviation only, so isat plays no part in
                        // the lookup.
                        results = GetRepositoryTestResults(courseAbbr);
                        break;
                    case Source.External:
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid)
                        {
                            // Unlike the latest-results call, this request sends both isat and the
                            // course abbreviation, with no limit.
                            json = await _testresultService
                                .GetTestResultsAll(
                                Authentication.Instance.AuthHeader,
                                Authentication.Instance.LoggedInUser,
                                isat,
                                courseAbbr,
                                LocalizationHelper.GetDeviceLanguage())
                                .ConfigureAwait(false);

                            // Uses the same mapping rules as the latest results, but puts the
                            // course name in CourseName and leaves Status unset.
                            results = JsonConvert.DeserializeObject<List<TestResultInfoModel>>(json).Select(x => new TestResultModel
                            {
                                Id = x.id,
                                Result = (x.result == "") ? x.grade : x.result,
                                Name = x.description,
                                TestDate = x.testdate != null ? DateTime.Parse(x.testdate, CultureInfo.InvariantCulture) : default(DateTime?),
                                CourseName = x.course.name,
                                Final = x.WH_final,
                                IsatCode = x.WH_study.isatcode,
                                Synchronized = DateTime.UtcNow
                            }).ToList();

                            // Stores this course's list under courseAbbr and leaves other courses'
                            // entries in place.
                            MergeTestResultsInCache(results, courseAbbr);
                        }
                        break;
                    default:
                        results = new List<TestResultModel>();
                        break;
                }
            }
            catch (JsonException e)
            {
                // Logs isat and the course abbreviation in place of the limit.
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string>
                {
                    { "Json", json },
                    { "UserId", Authentication.Instance.LoggedInUser },
                    { "Isat", isat },
                    { "CourseAbbr", courseAbbr },
                    { "Culture", LocalizationHelper.GetDeviceLanguage() }
                });
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return results;
        }

        private List<TestResultModel> GetRepositoryTestResults(string courseAbbr)
        {
            // A hit returns the cached list itself, not a copy; a miss returns a fresh empty list
            // that is not stored.
            if (TalvotecData.TestResults.ContainsKey(courseAbbr))
            {
                return TalvotecData.TestResults[courseAbbr];
            }
            else
            {
                return new List<TestResultModel>();
            }
        }

        private void MergeTestResultsInCache(List<TestResultModel> serviceResults, string courseAbbr)
        {
            // An existing entry is replaced outright, not combined with the new results; Add is
            // used only for a key not yet present.
            if (TalvotecData.TestResults.ContainsKey(courseAbbr))
            {
                TalvotecData.TestResults[courseAbbr] = serviceResults;
            }
            else
            {
                TalvotecData.TestResults.Add(courseAbbr, serviceResults);
            }
            // Persists the whole cache after every course fetch.
            Repository.SaveAppCache();
        }
    }
}
