using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Model.Domain;
using Talvotec.App.Core.Model.Schedule;
using Talvotec.App.Core.Services;
using Talvotec.App.Core.Storage;
using Talvotec.Helper.Extensions;
using Microsoft.Extensions.Logging;
using Xamarin.Essentials;
using Newtonsoft.Json;

namespace Talvotec.App.Core.Providers
{
    /// <summary>
    /// Fetches class and course timetables from the schedule service and mirrors each result into
    /// the local cache, so Source.Internal calls can answer from the last saved data when offline.
    /// </summary>
    public class ScheduleProvider
    {
        private readonly ScheduleService _scheduleService;
        private readonly ILogger<ScheduleProvider> _logger = ApplicationInsights.GetLoggerFactory().CreateLogger<ScheduleProvider>();

        public ScheduleProvider(ScheduleService scheduleService)
        {
            _scheduleService = scheduleService;
        }

        /// <summary>
        /// Gets selectable schedules.
        /// </summary>
        /// <param name="forceExternal">Optional bool to force the call to the mijntalvotec-API. Defaults to false.</param>
        /// <returns>Returns a list of classes or courses.</returns>
        public async Task<List<Schedule>> GetSelectableSchedulesAsync(Source source, bool forceExternal = false)
        {
            var results = new List<Schedule>();
            var jsonKlas = string.Empty;
            var jsonVak = string.Empty;

            try
            {
                switch (source)
                {
                    // External gives the cached list too while it is less than a day old and not
                    // forced.
                    case Source.Internal:
                    case Source.External when !forceExternal && Repository.TalvotecData.SelectableSchedulesLastUpdate >= DateTime.Now.AddDays(-1):
                        results = Repository.TalvotecData.SelectableSchedules;
                        break;
                    // The service is called only when forced or when the cached list is more than
                    // a day old, and only while online and authenticated. Otherwise the default
                    // branch returns an empty list.
                    case Source.External when (forceExternal || (Repository.TalvotecData.SelectableSchedulesLastUpdate < DateTime.Now.AddDays(-1))) && Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid:
                        var taskKlas = _scheduleService.GetClasses(Authentication.Instance.AuthHeader);
                        var taskVak = _scheduleService.GetCourses(Authentication.Instance.AuthHeader);

                        // Both requests run at the same time. Reading Result afterwards does not
                        // block, because WhenAll has already completed both tasks.
                        await Task.WhenAll(taskKlas, taskVak).ConfigureAwait(false);

                        // The raw payloads are kept in the outer variables so the JsonException
                        // handler can attach them to the telemetry report.
                        jsonKlas = taskKlas.Result;
                        jsonVak = taskVak.Result;

                        var apiKlassen = JsonConvert.DeserializeObject<List<KlasInfoModel>>(jsonKlas);
                        var apiVakken = JsonConvert.DeserializeObject<List<VakInfoModel>>(jsonVak);

                        // Selectable entries are typed "Class" or "Course". These prefixes are
                        // what the upcoming lookups split on later.
                        results = (from x in apiKlassen
                            select new Schedule { id = x.id, type = "Class" }
                            ).ToList();

                        results.AddRange((from x in apiVakken
                            select new Schedule { id = x.id, type = "Course" }).ToList()
                        );

                        // The cache is overwritten only after both lists have been parsed, so a
                        // parse failure leaves the previous cache and its timestamp as they were.
                        OverrideCacheSelectableSchedules(results);        
                        break;
                    default:
                        results = new List<Schedule>();
                        break;
                }
            }
            catch (JsonException e)
            {
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string>()
                {
                    {"JsonKlas", jsonKlas},
                    {"JsonVak", jsonVak},
                    {"UserId", Authentication.Instance.LoggedInUser}
                });

                // A bare throw rethrows the exception with its original stack trace after it has
                // been reported.
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return results;
        }

        /// <summary>
        /// Get schedule(s) based on given list of schedule identifier(s) in unique mijnwindseheim-API-form (eg 'Class-321' or 'Course-123')
        /// </summary>
        /// <param name="scheduleIds">Schedule identifiers (eg 'Class-123' or 'Course-321')</param>
        /// <param name="limit">Limit the number of results (sorted ascending by start date). Getting all schedules when zero provided.</param>
        /// <returns>List of schedule(s)</returns>
        public async Task<List<ScheduleModel>> GetUpcomingActivitiesAsync(Source source, List<string> scheduleIds, int limit)
        {
            //Solution to make multiple calls to API while not using an overload service call
            var allSchedulesResults = new List<ScheduleModel>();
            var tasks = new List<Task<List<ScheduleModel>>>();
            //Fetch schedules
            foreach (var item in scheduleIds)
            {
                // Each id is fetched with a fixed limit of 10. The merged list is then sorted
                // again and cut to the caller's limit. For example, three ids give at most 30
                // items before Take(limit).
                tasks.Add(GetUpcomingActivitiesAsync(source, item, 10));
            }

            //Execute tasks
            await Task.WhenAll(tasks).ConfigureAwait(false);
            // Every task has finished here, so Result does not block. If any task failed, WhenAll
            // has already thrown.
            foreach (var task in tasks)
            {
                allSchedulesResults.AddRange(task.Result);
            }

            //Override upcoming cache
            if (source == Source.External)
                OverrideCacheUpcoming(allSchedulesResults);

            // Take(limit) is applied after sorting, so the earliest lessons across all schedules
            // are the ones that remain; a limit of zero keeps them all.
            return allSchedulesResults.OrderBy(x => x.Starttijd).ThenBy(x => x.Eindtijd).Take(limit > 0 ? limit : int.MaxValue).ToList();
        }

        /// <summary>
        /// Get schedule(s) based on given schedule in unique mijnwindseheim-API-form (eg 'Class-123' or 'Course-321')
        /// </summary>
        /// <param name="scheduleId">Schedule identifier (eg 'Class-123' or 'Course-321')</param>
        /// <param name="limit">Limit the number of results (sorted ascending by start date). Getting all schedules when zero provided.</param>
        /// <returns>List of schedule(s)</returns>
        public async Task<List<ScheduleModel>> GetUpcomingActivitiesAsync(Source source, string scheduleId, int limit)
        {
            var results = new List<ScheduleModel>();
            var json = string.Empty;
            var scheduleTypeId = string.Empty;
            var fromTime = 0L;
            var query = string.Empty;

            try
            {
                //Demo mode
                if (scheduleId == null || scheduleId.IndexOf("-", StringComparison.Ordinal) < 0)
                {
                    // An id with no hyphen is treated as demo mode. It replaces the full Schedule
                    // cache with an empty list and returns no lessons.
                    OverrideCache(results);
                    return results;
                }

                switch (source)
                {
                    // Default case for preload
                    case Source.Internal:
                        results = GetRepositoryResultsUpcoming(scheduleId, limit);
                        break;
                    case Source.External when Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid:
                        // A positive limit asks only for lessons from now on and passes the limit
                        // to the server as $top. A limit of zero or less sends no $top and starts
                        // 56 days (eight weeks) back.
                        if (limit > 0)
                        {
                            fromTime = (long)DateTime.Now.GetUnixEpoch();   
                            query = $"$top={limit}";
                        }
                        else
                        {
                            fromTime = (long)DateTime.Now.AddDays(-56).GetUnixEpoch();   
                        }

                        // Splitting with a count of 2 keeps any further hyphens in the id. For
                        // example, "Class-AB-1" gives the type "Class" and the id "AB-1".
                        var scheduleSplit = scheduleId.Split("-", 2);
                        var type = scheduleSplit[0];
                        scheduleTypeId = scheduleSplit[1];

                        switch (type)
                        {
                            case "Class":
                                json = await _scheduleService.GetClassActivities(Authentication.Instance.AuthHeader, scheduleTypeId, fromTime, query)
                                    .ConfigureAwait(false);
                                break;
                            case "Course":
                                json = await _scheduleService.GetCourseActivities(Authentication.Instance.AuthHeader, scheduleTypeId, fromTime, query)
                                    .ConfigureAwait(false);
                                break;
                            default:
                                // Any prefix other than "Class" or "Course" throws here. The
                                // general catch rethrows it unchanged.
                                throw new ArgumentException("Unknown schedule identifier.", nameof(scheduleId));
                        }

                        // Items are ordered by their raw epoch values before conversion.
                        // Roosterdatum is an ISO date, parsed whatever the device culture.
                        // Several teacher names are joined with ", ", and no teachers
                        // gives an empty string.
                        results = JsonConvert.DeserializeObject<List<ScheduleInfoModel>>(json)
                            .OrderBy(x => x.starttijd).ThenBy(x => x.eindtijd)
                            .Select(x => new ScheduleModel
                            {
                                Id = x.id,
                                Lokaal = x.lokaal,
                                Starttijd = ((double)x.starttijd).GetDateFromUnixEpoch(),
                                Eindtijd = ((double)x.eindtijd).GetDateFromUnixEpoch(),
                                Roosterdatum = DateTime.Parse(x.roosterdatum, CultureInfo.InvariantCulture),
                                Commentaar = x.commentaar,
                                LeerActiviteit = x.leeractiviteit,
                                PublicatieTekst = x.publicatietekst,
                                RoosterCode = x.roostercode,
                                Groepcode = x.groepcode,
                                Vakcode = x.vakcode,
                                Vaknaam = x.vaknaam,
                                Docent = x.docentnamen.Count > 0 ? string.Join(", ", x.docentnamen) : string.Empty,
                                Synchronized = DateTime.UtcNow
                            }).ToList();

                        break;
                    default:
                        results = new List<ScheduleModel>();
                        break;
                }

            }
            catch (JsonException e)
            {
                // The device language is sent along with the payload and the query values.
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string>()
                {
                    {"Json", json},
                    {"UserId", Authentication.Instance.LoggedInUser},
                    {"Limit", limit.ToString()},
                    {"ScheduleTypeId", scheduleTypeId},
                    {"FromTime", fromTime.ToString()},
                    {"Query", query},
                    {"Culture", LocalizationHelper.GetDeviceLanguage()}
                });

                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return results;
        }

        /// <summary>
        /// Get schedules based on given date
        /// </summary>
        /// <param name="date">Date from</param>
        /// <returns>List of schedule(s)</returns>
        public async Task<List<ScheduleModel>> GetActivitiesByDayAsync(Source source, DateTime date)
        {
            try
            {
                switch (source)
                {
                    // Demo mode
                    case Source.Internal:
                        // Internal reads only the cached Schedule list and never contacts the
                        // service.
                        return GetRepositoryResultsByDay(date);
                    case Source.External:
                        // The fetch refreshes the Schedule cache, and the answer is then filtered
                        // from the cache. When offline the fetch does nothing, so the previously
                        // cached lessons are returned.
                        await GetActivitiesForUserAsync().ConfigureAwait(false);
                        return GetRepositoryResultsByDay(date);
                    default:
                        return new List<ScheduleModel>();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Get schedules based on given date range
        /// </summary>
        /// <param name="dateFrom">Date from</param>
        /// <param name="dateTill">Date till</param>
        /// <returns>List of schedule(s)</returns>
        public async Task<List<ScheduleModel>> GetActivitiesByWeekAsync(Source source, DateTime dateFrom, DateTime dateTill)
        {
            try
            {
                switch (source)
                {
                    // Demo mode
                    case Source.Internal:
                        return GetRepositoryResultsByWeek(dateFrom, dateTill);
                    case Source.External:
                        await GetActivitiesForUserAsync().ConfigureAwait(false);
                        return GetRepositoryResultsByWeek(dateFrom, dateTill);
                    default:
                        return new List<ScheduleModel>();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private async Task<List<ScheduleModel>> GetActivitiesForUserAsync()
        {
            var result = new List<ScheduleModel>();
            var json = string.Empty;

            try
            {
                // When offline or unauthenticated, an empty list is returned and the cache is left
                // untouched.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid)
                {
                    json = await _scheduleService.GetActivitiesForUser(Authentication.Instance.AuthHeader, Authentication.Instance.LoggedInUser, LocalizationHelper.GetDeviceLanguage()).ConfigureAwait(false);

                    result = JsonConvert.DeserializeObject<List<ScheduleInfoModel>>(json)
                        .OrderBy(x => x.starttijd).ThenBy(x => x.eindtijd)
                        .Select(x => new ScheduleModel
                        {
                            Id = x.id,
                            Lokaal = x.lokaal,
                            Starttijd = ((double)x.starttijd).GetDateFromUnixEpoch(),
                            Eindtijd = ((double)x.eindtijd).GetDateFromUnixEpoch(),
                            Roosterdatum = DateTime.Parse(x.roosterdatum, CultureInfo.InvariantCulture),
                            Commentaar = x.commentaar,
                            LeerActiviteit = x.leeractiviteit,
                            PublicatieTekst = x.publicatietekst,
                            RoosterCode = x.roostercode,
                            Groepcode = x.groepcode,
                            Vakcode = x.vakcode,
                            Vaknaam = x.vaknaam,
                            Docent = x.docentnamen.Count > 0 ? string.Join(", ", x.docentnamen) : string.Empty,
                            Synchronized = DateTime.UtcNow
                        }).ToList();

                    // This overwrites the whole Schedule cache, which the day and week lookups
                    // then read.
                    OverrideCache(result);
                }
            }
            catch (JsonException e)
            {
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string>()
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
        /// Returns upcoming schedules based on given id.
        /// </summary>
        /// <param name="scheduleId">mijntalvotec schedule id (Class-123 or Course-123)</param>
        /// <param name="limit">Upcoming limit (eg 10)</param>
        /// <returns>ScheduleModel</returns>
        private List<ScheduleModel> GetRepositoryResultsUpcoming(string scheduleId, int limit)
        {
            // Split in two at the first hyphen, as External does: "Class-AB-1" gives "Class" and
            // "AB-1".
            var scheduleType = scheduleId.Split('-')[0];
            var scheduleTypeId = scheduleId.Split('-', 2)[1];

            var results = new List<ScheduleModel>();
            switch (scheduleType)
            {
                case "Class":
                    // Groepcode can hold several codes separated by commas, with or without a
                    // space. The id must equal one of them exactly. Lessons that have already
                    // ended are excluded.
                    results = Repository.TalvotecData.ScheduleUpcoming.OrderBy(x => x.Starttijd).ThenBy(x => x.Eindtijd).Where(x => x.Groepcode.Split(new[] { ", ", "," }, StringSplitOptions.RemoveEmptyEntries).Contains(scheduleTypeId) && x.Eindtijd > DateTime.Now).Take(limit > 0 ? limit : int.MaxValue).ToList();
                    break;
                case "Course":
                    // Course ids are matched against Vaknaam, not Vakcode.
                    results = Repository.TalvotecData.ScheduleUpcoming.OrderBy(x => x.Starttijd).ThenBy(x => x.Eindtijd).Where(x => x.Vaknaam.Split(new[] { ", ", "," }, StringSplitOptions.RemoveEmptyEntries).Contains(scheduleTypeId) && x.Eindtijd > DateTime.Now).Take(limit > 0 ? limit : int.MaxValue).ToList();
                    break;
            }

            return results;
        }

        /// <summary>
        /// Returns schedules based on given date.
        /// </summary>
        /// <param name="date">Date to compare</param>
        /// <returns>ScheduleModel</returns>
        private List<ScheduleModel> GetRepositoryResultsByDay(DateTime date)
        {
            // Only the date parts are compared, so the time of day in either value has no effect.
            return Repository.TalvotecData.Schedule.Where(x => x.Roosterdatum.Date == date.Date).ToList();
        }

        /// <summary>
        /// Returns schedules based on given date range.
        /// </summary>
        /// <param name="dateFrom">Date from to compare</param>
        /// <param name="dateTill">Date till to compare</param>
        /// <returns>ScheduleModel</returns>
        private List<ScheduleModel> GetRepositoryResultsByWeek(DateTime dateFrom, DateTime dateTill)
        {
            // Both ends of the range are inclusive and compared by date only.
            return Repository.TalvotecData.Schedule.Where(x => x.Roosterdatum.Date >= dateFrom.Date && x.Roosterdatum.Date <= dateTill.Date).ToList();
        }

        /// <summary>
        /// Overrides the local cache with remote response.
        /// </summary>
        /// <param name="serviceSchedule">List of ScheduleModel</param>
        private void OverrideCache(List<ScheduleModel> serviceSchedule)
        {
            // The list replaces the cache as a whole, and SaveAppCache persists it right away.
            Repository.TalvotecData.Schedule = serviceSchedule;

            //Override cache
            Repository.SaveAppCache();
        }

        /// <summary>
        /// Overrides the local cache with remote response.
        /// </summary>
        /// <param name="serviceSchedule">List of ScheduleModel</param>
        private void OverrideCacheUpcoming(List<ScheduleModel> serviceSchedule)
        {
            Repository.TalvotecData.ScheduleUpcoming = serviceSchedule;

            //Override cache
            Repository.SaveAppCache();
        }

        /// <summary>
        /// Overrides the local cache with remote response.
        /// </summary>
        /// <param name="schedules">List of Schedule</param>
        private void OverrideCacheSelectableSchedules(List<Schedule> schedules)
        {
            Repository.TalvotecData.SelectableSchedules = schedules;
            // The timestamp is in local time, to match the DateTime.Now comparison that decides
            // when the selectable list counts as stale.
            Repository.TalvotecData.SelectableSchedulesLastUpdate = DateTime.Now;

            //Override cache
            Repository.SaveAppCache();
        }
    }
}
