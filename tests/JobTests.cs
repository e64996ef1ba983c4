/*
 * Integration tests that drive each provider of the started App against the in-process Backend,
 * one job per test. All classes of the App collection share the one AppFixture, so they see one
 * App, one signed-in account, one cache and one set of settings on the Backend, and xUnit runs
 * them one after another rather than in parallel. A Source.External call goes to the Backend,
 * while a Source.Internal call is expected to give back what an earlier External call stored,
 * which is why many tests fetch first and then compare the Internal answer with the fetched one.
 * Tests that change a shared flag or chosen schedule set it back before they end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.Extensions.Logging;
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Model.Domain;
using Talvotec.App.Core.Model.Setting;
using Talvotec.App.Core.Storage;
using Xunit;

namespace Talvotec.Tests
{
    /// <summary>
    /// One test a job, through the providers that the started App hands on, against the Backend.
    /// </summary>
    [Collection("App")]
    public class JobTests
    {
        /// <summary>
        /// xUnit passes the same AppFixture instance to every test class in the App collection.
        /// </summary>
        private readonly AppFixture _fixture;
        private Talvotec.App.Forms.App App => _fixture.App;

        public JobTests(AppFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task Start_SignsInRunsTheMigrationAndWritesTheCacheFile()
        {
            Assert.True(_fixture.SignedInAtStart);
            // The migration leaves a marker setting whose value starts with "App: "; finding it on
            // the Backend shows the start ran the migration.
            Assert.StartsWith("App: ", await App.SettingProvider.GetSettingAsync(Source.External, "Migration1"));
            // The device id is kept as plain text in a DeviceID file, and since the data folder
            // did not exist before, this start wrote it.
            Assert.Equal(Settings.DeviceID.ToString(), File.ReadAllText(Path.Combine(_fixture.DataFolder, "DeviceID")));
            // The cache file is named after the device id.
            Assert.True(File.Exists(Path.Combine(_fixture.DataFolder, $"{Settings.DeviceID}.json")));
        }

        [Fact]
        public async Task AppSettings_GivesTheActiveMessageInTheDeviceLanguage()
        {
            // The External fetch stores the app settings, and the synchronous getters below answer
            // from that stored copy without another request.
            var settings = await App.AppSettingsProvider.GetAppSettingsAsync(Source.External);

            Assert.Equal(2, settings.Messages.Count);
            // The fetched settings ask for content to be hidden.
            Assert.True(App.AppSettingsProvider.GetHideContent());
            // Of the two messages only the current one is returned; GetMessage then picks its text
            // by language code.
            var message = App.AppSettingsProvider.GetCurrentAppMessages();
            Assert.Equal("Onderhoud", message.GetMessage("NL"));
            // The device language of the test run resolves to the English text.
            Assert.Equal("Maintenance", message.GetMessage(LocalizationHelper.GetDeviceLanguage()));
        }

        [Fact]
        public async Task CourseResults_OfAStudyWithTheirScoreRule()
        {
            // Results of study 10010 come back in the order PRG, DB, NW.
            var results = await App.CourseResultProvider.GetCourseResultsAsync(Source.External, "10010");

            Assert.Equal(new[] { "PRG", "DB", "NW" }, results.Select(x => x.CourseAbbreviation));
            // Passed: the result, or the grade where the result is empty; not passed: no score.
            Assert.Equal(new[] { "7,0", "V", "" }, results.Select(x => x.Score));
            // The test date is read as a date without a time part.
            Assert.Equal(new DateTime(2026, 11, 1), results[0].TestDate);
            // A result without a test date keeps TestDate null rather than a default date.
            Assert.Null(results[1].TestDate);
            // The Internal read equals the fetched list, so the fetch filled the cache.
            Assert.Equal(results, await App.CourseResultProvider.GetCourseResultsAsync(Source.Internal, "10010"));
        }

        [Fact]
        public async Task News_SplitsNewsFromAnnouncementsWithoutImages()
        {
            var news = await App.NewsProvider.GetNewsItemsAsync(Source.External, NewsType.NewsItem, 10);
            // Announcements are read from the cache here, not from the Backend.
            var announcements = await App.NewsProvider.GetNewsItemsAsync(Source.Internal, NewsType.Announcement, 10);

            // Only items of type NewsItem are kept; the limit of 10 is above their count, so no
            // item is cut.
            Assert.Equal(new[] { "n1", "n4" }, news.Select(x => x.Id));
            Assert.Equal("<p>Tekst</p>", news[0].Content);
            // An item without an end date does not end.
            Assert.Equal(DateTime.MaxValue, news[1].EndDate);
            Assert.Equal("n2", Assert.Single(announcements).Id);
            // The current counts match the lists: two news items and one announcement.
            Assert.Equal(2, App.NewsProvider.GetNumberOfCurrentNewsItems(NewsType.NewsItem));
            Assert.Equal(1, App.NewsProvider.GetNumberOfCurrentNewsItems(NewsType.Announcement));
        }

        [Fact]
        public async Task Subscription_RegistersOnceAndMailsTheConfirmation()
        {
            // The first call registers the signed-in student and returns the confirmation text;
            // the second gets the already-registered text, so the Backend keeps the registration
            // between calls.
            Assert.Equal("You are registered; a confirmation has been mailed.", await App.RoosterFunctionsProvider.RoosterRegisterAndSendMailAsync());
            Assert.Equal("You are already registered for the timetable subscription.", await App.RoosterFunctionsProvider.RoosterRegisterAndSendMailAsync());
        }

        [Fact]
        public async Task SelectableSchedules_AreTheClassesAndCourses()
        {
            // forceExternal makes the provider fetch even when its cached list is recent.
            var schedules = await App.ScheduleProvider.GetSelectableSchedulesAsync(Source.External, forceExternal: true);

            // Each entry has a type and an id; joined with a hyphen they form schedule ids such as
            // Class-T-1A, as used by the other schedule calls.
            Assert.Equal(new[] { "Class-T-1A", "Class-T-1B", "Course-Statistiek" }, schedules.Select(x => x.type + "-" + x.id));
        }

        [Fact]
        public async Task UpcomingActivities_OfSeveralSchedulesInOrderCutToTheLimit()
        {
            // Lessons of both schedules are merged in time order and cut to the first two.
            var lessons = await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.External, new List<string> { "Class-T-1A", "Course-Statistiek" }, 2);

            Assert.Equal(new[] { "L1", "L2" }, lessons.Select(x => x.Id));
            // The fixture shifted the lesson times to today, so L1 is expected at 09:00 tomorrow.
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(9), lessons[0].Starttijd);
            // Several teachers are joined into one text, separated by comma and space.
            Assert.Equal("J. de Vries, A. Jansen", lessons[0].Docent);
            // The limit reaches the service as $top; zero gives them all.
            Assert.Equal(new[] { "L1" }, (await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.External, "Class-T-1A", 1)).Select(x => x.Id));
            // The list form with limit zero is expected to give all three upcoming lessons of both
            // schedules, still in time order.
            Assert.Equal(new[] { "L1", "L2", "L3" }, (await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.External, new List<string> { "Class-T-1A", "Course-Statistiek" }, 0)).Select(x => x.Id));
            // The id reaches the service as it is, whatever characters it holds.
            Assert.Equal(new[] { "L6" }, (await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.External, "Course-C# Basis", 5)).Select(x => x.Id));
        }

        [Fact]
        public async Task OwnTimetable_OfADayAndOfAWeek()
        {
            // L1 at 09:00 lies before the 15:00 passed in and is still returned, so only the date
            // of the argument chooses the day.
            var day = await App.ScheduleProvider.GetActivitiesByDayAsync(Source.External, DateTime.Today.AddDays(1).AddHours(15));
            // Read from the cache; the range from yesterday to the day after tomorrow is expected
            // to hold L4 first, then L1, L2 and L3.
            var week = await App.ScheduleProvider.GetActivitiesByWeekAsync(Source.Internal, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(2));

            Assert.Equal(new[] { "L1", "L2" }, day.Select(x => x.Id));
            Assert.Equal(new[] { "L4", "L1", "L2", "L3" }, week.Select(x => x.Id));
        }

        [Fact]
        public async Task Settings_WriteOneReadOneAndAll()
        {
            // A write the Backend accepts returns true.
            Assert.True(await App.SettingProvider.PutSettingAsync("Setting_Test_language", "nl"));

            Assert.Equal("nl", await App.SettingProvider.GetSettingAsync(Source.External, "Setting_Test_language"));
            // An unknown key reads as the empty string, not null.
            Assert.Equal("", await App.SettingProvider.GetSettingAsync(Source.External, "Setting_Test_never_set"));
            var all = await App.SettingProvider.GetAllSettingsAsync(Source.External);
            Assert.Equal("nl", all["Setting_Test_language"]);
            // The full set also holds keys that come from the data, such as the study flag of
            // 10005 set to false.
            Assert.Equal("false", all["Setting_Study_results_10005"]);
            // The External reads above stored the settings, so the Internal read finds the value
            // without the Backend.
            Assert.Equal("nl", await App.SettingProvider.GetSettingAsync(Source.Internal, "Setting_Test_language"));
        }

        [Fact]
        public async Task ChosenSchedules_SavedAreReadWithColourVisibilityAndStartPage()
        {
            // Type and Id together form the key Class-T-1B of the colour and visibility maps.
            var schedule = new SelectedSchedule { Id = "T-1B", Type = "Class", Color = "#FF0000", Visible = true, ShowOnStartpage = false };

            Assert.True(await App.SettingProvider.SaveSettingsSchedule(schedule));

            // Single fails unless there is exactly one entry with this id, so saving must not
            // leave duplicates.
            var read = (await App.SettingProvider.GetSettingsSchedule(Source.External)).Single(x => x.Id == "T-1B");
            Assert.Equal(("#FF0000", true, false), (read.Color, read.Visible, read.ShowOnStartpage));
            // The maps are keyed by type, hyphen and id and answer from the cache that the
            // External read above filled.
            Assert.Equal("#FF0000", (await App.SettingProvider.GetSettingsScheduleColors(Source.Internal))["Class-T-1B"]);
            Assert.True((await App.SettingProvider.GetSettingsScheduleVisbility(Source.Internal))["Class-T-1B"]);
            // Deleting removes the schedule again, so later tests of the collection do not see it.
            Assert.True(await App.SettingProvider.DeleteSettingsSchedule(schedule));
        }

        [Fact]
        public async Task StudiesToShow_AreThoseSetToTrueOrUnset()
        {
            // Study 20020 is set to true on purpose; 10005 is false in the data, and 10010 is
            // shown because it is not set to false.
            await App.SettingProvider.PutSettingAsync("Setting_Study_results_20020", "true");
            var studies = new[] { "10010", "10005", "20020" }.Select(x => new StudyModel { IsatCode = x }).ToList();

            // The answer keeps the order of the studies passed in.
            Assert.Equal(new[] { "10010", "20020" }, await App.SettingProvider.GetSettingsTestResultsToShow(Source.External, studies));
        }

        [Fact]
        public async Task Migration1_SetsTheStartPageFlagsOnce()
        {
            var settings = App.SettingProvider;
            // The start ran the migration: the old start-page schedule is the one flagged.
            Assert.Equal("true", await settings.GetSettingAsync(Source.External, "Setting_Activity_showUpcomingActivity_Class-T-1A"));
            // Course-Statistiek was not the old start-page schedule, so the migration set its flag
            // to false.
            Assert.Equal("false", await settings.GetSettingAsync(Source.External, "Setting_Activity_showUpcomingActivity_Course-Statistiek"));
            // The marker from the first run is kept to show a second run does not rewrite it.
            var marker = await settings.GetSettingAsync(Source.External, "Migration1");

            // A changed flag lets the test see whether a second run would overwrite a user's
            // choice.
            await settings.PutSettingAsync("Setting_Activity_showUpcomingActivity_Course-Statistiek", "true");
            // A second run returns true, yet with the marker present it changes nothing, as the
            // two checks below show.
            Assert.True(await settings.Migration1());

            Assert.Equal(marker, await settings.GetSettingAsync(Source.External, "Migration1"));
            Assert.Equal("true", await settings.GetSettingAsync(Source.External, "Setting_Activity_showUpcomingActivity_Course-Statistiek"));
            // Sets the flag back to what the migration wrote, for the other tests of the
            // collection.
            await settings.PutSettingAsync("Setting_Activity_showUpcomingActivity_Course-Statistiek", "false");
        }

        [Fact]
        public async Task Studies_SortedByDescription()
        {
            // The studies are sorted by description, so Bedrijfskunde comes first.
            var studies = await App.StudyProvider.GetStudiesForUserAsync(Source.External);

            Assert.Equal(new[] { "10005", "10010" }, studies.Select(x => x.IsatCode));
            Assert.Equal("Bedrijfskunde", studies[0].Description);
            // The Internal read gives the same list, taken from the cache the fetch filled.
            Assert.Equal(studies, await App.StudyProvider.GetStudiesForUserAsync(Source.Internal));
        }

        [Fact]
        public async Task LastTestResults_NewestFirstAndOfTheShownStudies()
        {
            // The two newest results over all studies, newest first.
            var last = await App.TestResultProvider.GetLastTestResultsAsync(Source.External, 2);
            // Only results of study 10010 count; the limit of 3 is above the two found, so both
            // are returned.
            var shown = await App.TestResultProvider.GetLastTestResultsAsyncFiltered(Source.External, 3, new List<string> { "10010" });

            // t1 is left out by the limit of 2.
            Assert.Equal(new[] { "t3", "t2" }, last.Select(x => x.Id));
            // Each last result carries its result text and the course abbreviation.
            Assert.Equal("G", last[1].Result);
            Assert.Equal("PRG", last[1].Abbreviation);
            // t3 is missing although it is the newest, so it belongs to a study other than 10010.
            Assert.Equal(new[] { "t2", "t1" }, shown.Select(x => x.Id));
        }

        [Fact]
        public async Task TestResults_OfOneCourse()
        {
            // Results of course PRG within study 10010.
            var results = await App.TestResultProvider.GetTestResultsAsync(Source.External, "10010", "PRG");

            // Unlike the last results, these come with t1 before t2.
            Assert.Equal(new[] { "t1", "t2" }, results.Select(x => x.Id));
            // Each result also carries the course name, not only the abbreviation it was asked by.
            Assert.All(results, x => Assert.Equal("Programmeren", x.CourseName));
            Assert.Equal(results, await App.TestResultProvider.GetTestResultsAsync(Source.Internal, "10010", "PRG"));
        }

        [Fact]
        public async Task UserInfo_IdAndEnrolments()
        {
            var info = await App.UserInfoProvider.GetBasicInfoForUserAsync(Source.External);

            Assert.Equal("s100001", info.Id);
            // The enrolments keep the order TI, BK.
            Assert.Equal(new[] { "TI", "BK" }, info.WH_inschrijvingen);
            // Assert.Same: Internal hands back the very object that the External call stored, not
            // an equal copy.
            Assert.Same(info, await App.UserInfoProvider.GetBasicInfoForUserAsync(Source.Internal));
        }

        [Fact]
        public async Task Cache_SavedAfterAFetchLoadedAtStartAndCleared()
        {
            // The fetch saves the cache, including the user info, to its file.
            await App.UserInfoProvider.GetBasicInfoForUserAsync(Source.External);
            // The in-memory copy is blanked, so the Id read below can only come from the file.
            Repository.TalvotecData.UserInfo = new UserInfoModel();

            // Reloads the cache from the file the fetch wrote.
            Repository.InitAppCache();
            Assert.Equal("s100001", (await App.UserInfoProvider.GetBasicInfoForUserAsync(Source.Internal)).Id);

            // After Clear the Internal read gives a blank user info with a null Id rather than a
            // null object, and no studies.
            Repository.TalvotecData.Clear();
            Assert.Null((await App.UserInfoProvider.GetBasicInfoForUserAsync(Source.Internal)).Id);
            Assert.Empty(await App.StudyProvider.GetStudiesForUserAsync(Source.Internal));
        }

        [Fact]
        public void ErrorTelemetry_IsAnErrorWithItsPropertiesStampedWithTheDeviceId()
        {
            var logger = new RecordingLogger();
            var error = new InvalidOperationException("failed");

            // TrackError is given the logger, the exception and extra properties.
            AnalyticsManager.TrackError(logger, error, new Dictionary<string, string> { ["UserId"] = "s100001" });

            // Exactly one entry is logged, at Error level, carrying the very exception object.
            Assert.Equal((LogLevel.Error, error), Assert.Single(logger.Entries));
            // The Application Insights logger has to let errors through; otherwise errors logged
            // through it would be dropped.
            var insights = ApplicationInsights.GetLoggerFactory().CreateLogger("Test");
            Assert.True(insights.IsEnabled(LogLevel.Error));
            var telemetry = new ExceptionTelemetry(error);
            // The initializer stamps the telemetry with the device id, so an error can be traced
            // to its device.
            new TelemetryInitializer().Initialize(telemetry);
            Assert.Equal(Settings.DeviceID.ToString(), telemetry.Context.Device.Id);
        }

        /// <summary>
        /// Keeps the level and exception of each log call so the test can check what TrackError
        /// wrote; scopes are not supported and every level is enabled.
        /// </summary>
        private class RecordingLogger : ILogger
        {
            public List<(LogLevel, Exception)> Entries { get; } = new List<(LogLevel, Exception)>();

            public IDisposable BeginScope<TState>(TState state) => null;

            public bool IsEnabled(LogLevel logLevel) => true;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                // The formatter is not called, so the message text is not recorded.
                Entries.Add((logLevel, exception));
            }
        }
    }
}
