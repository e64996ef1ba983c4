/*
 * Keeps the student's settings in a single key-value cache held in TalvotecData.Settings, reading
 * from that cache or from the web service and writing changes through the service. Every service
 * call goes through GetAllSettingsAsync, GetSettingAsync or PutSettingAsync. A single fetch or
 * write merges the returned value into the cache, while a full fetch replaces the cache, and both
 * then save the app cache. The schedule methods build on these calls: they read the JSON list
 * stored under "Setting_Activity_selected", then fetch or write the per-schedule color, visibility
 * and start-page keys one call at a time. Migration1 uses the same calls to turn one stored
 * start-page choice into per-schedule flags, and writes a marker that later runs check first.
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
using Talvotec.App.Core.Model.Schedule;
using Talvotec.App.Core.Model.Setting;
using Talvotec.App.Core.Services;
using Repository = Talvotec.App.Core.Storage.Repository;
using static Talvotec.App.Core.Storage.Repository;
using Talvotec.Helper.Extensions;
using Xamarin.Essentials;

namespace Talvotec.App.Core.Providers
{
    /// <summary>
    /// Reads and writes the student's settings through the web service and keeps the in-memory
    /// cache (TalvotecData.Settings) in step, saving it to the app cache after every change.
    /// Setting ids for one schedule are built as "&lt;Type&gt;-&lt;Id&gt;", e.g. type "class" and
    /// id "42" give "Setting_Activity_activityColor_class-42".
    /// </summary>
    public class SettingProvider
    {
        /// <summary>
        /// Service wrapper that performs each request; the provider passes it the auth header and
        /// logged-in user from Authentication.Instance.
        /// </summary>
        private readonly SettingService _settingService;
        /// <summary>
        /// Logger from the Application Insights factory, used only to report JSON and migration
        /// errors through AnalyticsManager.
        /// </summary>
        private readonly ILogger<SettingProvider> _logger = ApplicationInsights.GetLoggerFactory().CreateLogger<SettingProvider>();

        public SettingProvider(SettingService settingService)
        {
            _settingService = settingService;
        }

        

        /// <summary>
        /// Internal returns whatever the cache holds. External, when online and authenticated,
        /// downloads every setting, replaces the whole cache with them and returns the cache. In
        /// every other case, such as External while offline, an empty dictionary is returned and
        /// the cache is left alone.
        /// </summary>
        public async Task<Dictionary<string, string>> GetAllSettingsAsync(Source source)
        {
            var results = new Dictionary<string, string>();
            // Declared outside the try so the JSON catch can attach the raw response to the error
            // report.
            var json = string.Empty;
            try
            {
                switch (source)
                {
                    case Source.Internal:
                        results = GetRepositoryResults();
                        break;
                    // The when guard sends an External request made offline or unauthenticated to
                    // the default branch.
                    case Source.External when Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid:
                        json = await _settingService.GetAllSettings(Authentication.Instance.AuthHeader, Authentication.Instance.LoggedInUser).ConfigureAwait(false);
                        // The service answers with a list of objects that each carry "key" and
                        // "value". A repeated key makes Add throw ArgumentException, which is
                        // rethrown without being tracked.
                        foreach (var obj in JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(json))
                        {
                            results.Add(obj["key"], obj["value"]);
                        }
                        // Replacing rather than merging drops any cached key that the service no
                        // longer returns.
                        OverrideCache(results);
                        // Reading back through the repository makes the returned dictionary the
                        // one now held as the cache.
                        results = GetRepositoryResults();
                        break;
                    default:
                        results = new Dictionary<string, string>();
                        break;
                }
            }
            catch (JsonException e)
            {
                // The raw JSON and user id are logged, then the exception is rethrown so callers
                // still see the failure.
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string> { { "Json", json },
                                                                                       { "UserId", Authentication.Instance.LoggedInUser }});
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return results;
        }

        

        /// <summary>
        /// Internal reads the cache. External fetches the one setting from the service and merges
        /// it into the cache before reading it back. A missing key, an empty response, or being
        /// offline or unauthenticated each give an empty string.
        /// </summary>
        public async Task<string> GetSettingAsync(Source source, string settingId)
        {
            var settingValue = string.Empty;
            var results = new Dictionary<string, string>();
            var json = string.Empty;
            try
            {
                switch (source)
                {
                    case Source.Internal:
                        settingValue = GetRepositoryResult(settingId);
                        break;
                    case Source.External when Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid:
                        json = await _settingService.GetSetting(Authentication.Instance.AuthHeader, Authentication.Instance.LoggedInUser, settingId).ConfigureAwait(false);
                        // An empty response leaves the cache untouched, so a setting the service
                        // does not have gets no cache entry.
                        if (!json.IsNullOrEmpty())
                        {
                            var obj = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                            // Only the "value" field is used. If it is absent, the indexer throws
                            // KeyNotFoundException, which the general catch rethrows untracked.
                            results.Add(settingId, obj["value"]);
                            MergeInCache(results);
                            // Reading back after the merge makes the return value exactly what is
                            // now cached.
                            settingValue = GetRepositoryResult(settingId);
                        }
                        break;
                    default:
                        settingValue = string.Empty;
                        break;
                }
            }
            catch (JsonException e)
            {
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string> { { "Json", json },
                                                                                       { "UserId", Authentication.Instance.LoggedInUser },
                                                                                       { "SettingId", settingId }});
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return settingValue;
        }

        /// <summary>
        /// Writes one setting and merges the value the service echoes back into the cache, so the
        /// cache holds what the service stored rather than the argument. Any exception is swallowed
        /// and reported as false. When offline or not authenticated, no request is made and the
        /// result stays true.
        /// </summary>
        public async Task<bool> PutSettingAsync(string settingId, string value)
        {
            var success = true;
            var results = new Dictionary<string, string>();
            var json = string.Empty;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid)
                {
                    json = await _settingService.PutSetting(Authentication.Instance.AuthHeader, Authentication.Instance.LoggedInUser, settingId, value).ConfigureAwait(false);
                    var obj = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                    results.Add(settingId, obj["value"]);
                    MergeInCache(results);
                }
            }
            catch (JsonException e)
            {
                // JSON failures are tracked with the setting id and value as well; other
                // exceptions only turn the result into false.
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string> { { "Json", json },
                                                                                       { "UserId", Authentication.Instance.LoggedInUser },
                                                                                       { "SettingId", settingId },
                                                                                       { "Value", value }});
                success = false;
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// The color, visibility and start-page lookups run one after another, since each one
        /// writes the shared settings cache and saves it. Only the exact string "true"
        /// counts as true, so an empty or missing value reads as false.
        /// </summary>
        public async Task<List<SelectedSchedule>> GetSettingsSchedule(Source source)
        {
            var results = new List<SelectedSchedule>();
            var json = string.Empty;
            try
            {
                // "Setting_Activity_selected" holds a JSON array of the chosen schedules. When it
                // is empty or unset, an empty list is returned without further lookups.
                json = await GetSettingAsync(source, "Setting_Activity_selected").ConfigureAwait(false);
                if (!json.IsNullOrEmpty())
                {
                    results = JsonConvert.DeserializeObject<List<SelectedSchedule>>(json);
                    foreach (var selectedSchedule in results)
                    {
                        // The color, visibility and start-page keys for a schedule all share this
                        // Type-Id suffix.
                        var id = selectedSchedule.Type + "-" + selectedSchedule.Id;
                        var colorSettingId = "Setting_Activity_activityColor_" + id;
                        var color = await GetSettingAsync(source, colorSettingId).ConfigureAwait(false);

                        var visibleSettingId = "Setting_Activity_showActivity_" + id;
                        var visible = await GetSettingAsync(source, visibleSettingId).ConfigureAwait(false);

                        var showUpcomingActivitySettingId = "Setting_Activity_showUpcomingActivity_" + id;
                        var showUpcoming = await GetSettingAsync(source, showUpcomingActivitySettingId).ConfigureAwait(false);

                        // The color is copied as returned, so an unset color becomes an empty
                        // string.
                        selectedSchedule.Color = color;
                        selectedSchedule.Visible = visible == "true";
                        selectedSchedule.ShowOnStartpage = showUpcoming == "true";
                    }
                }
            }
            catch (JsonException e)
            {
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string> { { "Json", json }, { "UserId", Authentication.Instance.LoggedInUser } });
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return results;
        }
        
        /// <summary>
        /// Maps each selected schedule's Type-Id to its color setting. If the selected list holds
        /// the same schedule twice, the color is fetched for each entry but only the first entry is
        /// kept.
        /// </summary>
        public async Task<Dictionary<string, string>> GetSettingsScheduleColors(Source source)
        {
            var results = new Dictionary<string, string>();
            var json = string.Empty;
            try
            {
                json = await GetSettingAsync(source, "Setting_Activity_selected").ConfigureAwait(false);
                if (!json.IsNullOrEmpty())
                {
                    var schedules = JsonConvert.DeserializeObject<List<Schedule>>(json);
                    foreach (var schedule in schedules)
                    {
                        var scheduleId = schedule.type + "-" + schedule.id;
                        var colorSettingId = "Setting_Activity_activityColor_" + scheduleId;
                        var color = await GetSettingAsync(source, colorSettingId).ConfigureAwait(false);
                        if (!results.ContainsKey(scheduleId))
                        {
                            results.Add(scheduleId, color);
                        }
                    }
                }
            }
            catch (JsonException e)
            {
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string> { { "Json", json }, { "UserId", Authentication.Instance.LoggedInUser } });
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return results;
        }
        
        /// <summary>
        /// Same walk as GetSettingsScheduleColors, but for the show-activity key. Only the string
        /// "true" maps to true, so a schedule with no stored value reads as hidden.
        /// </summary>
        public async Task<Dictionary<string, bool>> GetSettingsScheduleVisbility(Source source)
        {
            var results = new Dictionary<string, bool>();
            var json = string.Empty;
            try
            {
                json = await GetSettingAsync(source, "Setting_Activity_selected").ConfigureAwait(false);
                if (!json.IsNullOrEmpty())
                {
                    var schedules = JsonConvert.DeserializeObject<List<Schedule>>(json);
                    foreach (var schedule in schedules)
                    {
                        var scheduleId = schedule.type + "-" + schedule.id;
                        var visibilitySettingId = "Setting_Activity_showActivity_" + scheduleId;
                        var visible = await GetSettingAsync(source, visibilitySettingId).ConfigureAwait(false);
                        if (!results.ContainsKey(scheduleId))
                        {
                            results.Add(scheduleId, visible == "true");
                        }
                    }
                }
            }
            catch (JsonException e)
            {
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string> { { "Json", json }, { "UserId", Authentication.Instance.LoggedInUser } });
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return results;
        }

        /// <summary>
        /// Adds or replaces the schedule in the selected list, then writes its start-page,
        /// visibility and color settings, each as its own service call. The list is read with
        /// Source.External, so the write starts from the list the service returns rather than from
        /// the cache.
        /// </summary>
        public async Task<bool> SaveSettingsSchedule(SelectedSchedule schedule)
        {
            var json = string.Empty;
            bool success;
            try
            {
                var scheduleId = schedule.Type + "-" + schedule.Id;
                var allSchedules = new List<Schedule>();
                json = await GetSettingAsync(Source.External, "Setting_Activity_selected").ConfigureAwait(false);
                if (!json.IsNullOrEmpty())
                {
                    allSchedules = JsonConvert.DeserializeObject<List<Schedule>>(json);
                }
                var newSchedule = new Schedule
                {
                    id = schedule.Id,
                    type = schedule.Type
                };
                // Matches on both id and type. A match is replaced at its index, so the schedule
                // keeps its place in the list; otherwise it is appended at the end.
                var existingSchedule = allSchedules.FirstOrDefault(x => x.id == schedule.Id && x.type == schedule.Type);
                if (existingSchedule == null)
                {
                    allSchedules.Add(newSchedule);
                } else
                {
                    var index = allSchedules.IndexOf(existingSchedule);
                    if (index >= 0)
                    {
                        allSchedules[index] = newSchedule;
                    }
                }
                // Each later write is joined with &&, so once one write fails the remaining
                // settings are not sent.
                success = await PutSettingAsync("Setting_Activity_selected", JsonConvert.SerializeObject(allSchedules)).ConfigureAwait(false);            
                    
                var upcomingActivitySettingId = "Setting_Activity_showUpcomingActivity_" + scheduleId;
                // Booleans are stored as the strings "true" and "false", which the readers compare
                // against exactly.
                var upcomingActivitySettingValue = schedule.ShowOnStartpage ? "true" : "false";

                success = success && await PutSettingAsync(upcomingActivitySettingId, upcomingActivitySettingValue).ConfigureAwait(false);
                var visibilitySettingId = "Setting_Activity_showActivity_" + scheduleId;
                var visibilitySettingValue = schedule.Visible ? "true" : "false";

                success = success && await PutSettingAsync(visibilitySettingId, visibilitySettingValue).ConfigureAwait(false);
                var colorSettingId = "Setting_Activity_activityColor_" + scheduleId;
                var colorSettingValue = schedule.Color;

                // The color is written as given, so a null or empty Color is sent unchanged.
                success = success && await PutSettingAsync(colorSettingId, colorSettingValue).ConfigureAwait(false);
                
            }
            catch (JsonException e)
            {
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string> { { "Json", json }, { "UserId", Authentication.Instance.LoggedInUser } });
                success = false;
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Removes the first entry whose id and type both match, then writes the list back. The
        /// per-schedule color, visibility and start-page settings are left in place. When nothing
        /// matches, the unchanged list is still written.
        /// </summary>
        public async Task<bool> DeleteSettingsSchedule(SelectedSchedule schedule)
        {
            var json = string.Empty;
            var scheduleId = string.Empty;
            bool success;
            try
            {
                // Assigned inside the try but declared outside it, so the JSON error report can
                // include it.
                scheduleId = schedule.Type + "-" + schedule.Id;
                var allSchedules = new List<Schedule>();
                json = await GetSettingAsync(Source.External, "Setting_Activity_selected").ConfigureAwait(false);
                if (!json.IsNullOrEmpty())
                {
                    allSchedules = JsonConvert.DeserializeObject<List<Schedule>>(json);
                }
                var existingSchedule = allSchedules.FirstOrDefault(x => x.id == schedule.Id && x.type == schedule.Type);
                if (existingSchedule != null)
                {
                    var index = allSchedules.IndexOf(existingSchedule);
                    if (index >= 0)
                    {
                        allSchedules.RemoveAt(index);
                    }
                }
                success = await PutSettingAsync("Setting_Activity_selected", JsonConvert.SerializeObject(allSchedules)).ConfigureAwait(false);
            }
            catch (JsonException e)
            {
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string> { { "Json", json }, { "UserId", Authentication.Instance.LoggedInUser }, { "ScheduleId", scheduleId } });
                success = false;
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Returns the isat codes whose "Setting_Study_results_" value is "true", empty or null.
        /// Results are therefore shown by default, and only some other stored value, such as
        /// "false", hides them. The order follows the studies list, and the lookups run one at a
        /// time.
        /// </summary>
        public async Task<List<string>> GetSettingsTestResultsToShow(Source source, List<StudyModel> studies)
        {
            var isatCodesToShow = new List<string>();
            try
            {
                foreach (var study in studies)
                {
                    var isat = study.IsatCode;
                    var value = await GetSettingAsync(source, "Setting_Study_results_" + isat).ConfigureAwait(false);
                    if (value == "true" || value == "" || value == null)
                    {
                        isatCodesToShow.Add(isat);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return isatCodesToShow;
        }


        /// <summary>
        /// Turns the single "Setting_Activity_upcomingActivity" choice into per-schedule start-page
        /// flags. Returns true when there is nothing to migrate or the service already holds a
        /// Migration1 marker. Otherwise it returns whether every write, including the new marker,
        /// succeeded.
        /// </summary>
        public async Task<bool> Migration1()
        {
            var success = false;
            try
            {
                // The value of this setting is used as-is as the Type-Id suffix of the start-page
                // key further down; an empty value means there is nothing to migrate.
                var onStartpageScheduleId = await GetSettingAsync(Source.External, "Setting_Activity_upcomingActivity").ConfigureAwait(false);
                if (onStartpageScheduleId.IsNullOrEmpty())
                {
                    return true;
                }
                else
                {
                    var migration1SettingInternal = await GetSettingAsync(Source.Internal, "Migration1").ConfigureAwait(false);
                    var migration1SettingExternal = await GetSettingAsync(Source.External, "Migration1").ConfigureAwait(false);
                    // GetSettingAsync gives an empty string for an unset marker: only a written
                    // marker means the migration has run.
                    if (!migration1SettingExternal.IsNullOrEmpty())
                    {
                        // When the cached marker differs from the service's marker, all settings
                        // are fetched again, which replaces the cache with the migrated values.
                        if (migration1SettingInternal != migration1SettingExternal)
                        {
                            await GetAllSettingsAsync(Source.External);
                        }
                        return true;
                    }
                    // If the selected list is empty or unset, success stays false and nothing is
                    // written.
                    var json = await GetSettingAsync(Source.External, "Setting_Activity_selected").ConfigureAwait(false);
                    if (!json.IsNullOrEmpty())
                    {
                        var settings = JsonConvert.DeserializeObject<List<SelectedSchedule>>(json);
                        // An empty array also leaves success false; the && chain below then skips
                        // both writes, so no marker is written.
                        success = settings.Count > 0;
                        foreach (var schedule in settings)
                        {
                            var scheduleId = schedule.Type + "-" + schedule.Id;
                            var upcomingActivitySettingId = "Setting_Activity_showUpcomingActivity_" + scheduleId;
                            // Every schedule is reset to false first, so only the old start-page
                            // schedule ends up true. One failed write in this loop fails the
                            // migration.
                            success &= await PutSettingAsync(upcomingActivitySettingId, "false").ConfigureAwait(false);
                        }
                        // For example, an old value of "course-7" gives the key
                        // "Setting_Activity_showUpcomingActivity_course-7".
                        var settingId = "Setting_Activity_showUpcomingActivity_" + onStartpageScheduleId;
                        success = success && await PutSettingAsync(settingId, "true").ConfigureAwait(false);
                        // The marker is "App: " followed by the UTC time, where the F specifiers
                        // drop trailing zeros in the fraction. It is written last, so an earlier
                        // failure leaves no marker and the next run tries the migration again.
                        success = success && await PutSettingAsync("Migration1", "App: " + DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.FFFZ")).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception here, not only JSON ones, is tracked with the user id and turns
                // the result into false.
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string> { { "UserId", Authentication.Instance.LoggedInUser } });
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Retrieve configurations from Repository
        /// </summary>
        Dictionary<string, string> GetRepositoryResults()
        {
            return TalvotecData.Settings;
        }

        /// <summary>
        /// Retrieve configuration from Repository based on the id
        /// </summary>
        string GetRepositoryResult(string settingId)
        {
            // A key that is not cached gives an empty string, which callers treat as unset.
            if (TalvotecData.Settings.ContainsKey(settingId))
            {
                return TalvotecData.Settings[settingId];
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Merge configurations into cache
        /// </summary>
        void MergeInCache(Dictionary<string, string> serviceSettings)
        {
            // Each key is updated or added, so existing entries are overwritten and new ones
            // appended; the app cache is then saved once for the whole batch.
            foreach (var serviceSetting in serviceSettings)
            {
                if (TalvotecData.Settings.ContainsKey(serviceSetting.Key))
                {
                    TalvotecData.Settings[serviceSetting.Key] = serviceSetting.Value;
                }
                else
                {
                    TalvotecData.Settings.Add(serviceSetting.Key, serviceSetting.Value);
                }
            }

            Repository.SaveAppCache();
        }

        /// <summary>
        /// Override configurations into cache
        /// </summary>
        void OverrideCache(Dictionary<string, string> serviceSettings)
        {
            // The service results become the cache object itself, and the save persists them.
            TalvotecData.Settings = serviceSettings;
            Repository.SaveAppCache();
        }
    }
}
