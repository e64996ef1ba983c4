/*
 * Tests the rules beneath the jobs: what the cache keeps and restores, how providers behave
 * offline and on HTTP or JSON errors, how dates and schedule ids are read and when selectable
 * schedules are fetched again. They share the App collection's fixture with the job tests, so the
 * tests that change the signed-in account, the culture or the network state put it back in a
 * finally block. The cache is shared too, and several tests first fill it with an External call so
 * that what they check afterwards can only come from that call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Model.Domain;
using Talvotec.App.Core.Storage;
using Xunit;

namespace Talvotec.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    [Collection("App")]
    public class RuleTests
    {
        private readonly AppFixture _fixture;
        private Talvotec.App.Forms.App App => _fixture.App;

        public RuleTests(AppFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task LastTestResults_AreFoundAgainAfterARestart()
        {
            // Empties the last results in memory and in the file, so what is found after the
            // reload can only come from the fetch below.
            Repository.TalvotecData.LastTestResults = new List<LastTestResultModel>();
            Repository.SaveAppCache();

            // The fetch saves the three results into the cache file.
            await App.TestResultProvider.GetLastTestResultsAsync(Source.External, 3);
            // Reloading from the file acts as a restart of the App.
            Repository.InitAppCache();

            // All three come back newest first.
            Assert.Equal(new[] { "t3", "t2", "t1" }, (await App.TestResultProvider.GetLastTestResultsAsync(Source.Internal, 3)).Select(x => x.Id));
        }

        [Fact]
        public async Task UpcomingActivities_InternalFindsWhatExternalCachedForIdsWithAHyphen()
        {
            // Class-T-1A has a hyphen inside the id itself, besides the one after the type.
            var ids = new List<string> { "Class-T-1A", "Course-Statistiek" };
            await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.External, ids, 10);

            // The Internal read must find the lessons under the same keys that the External fetch
            // stored them by.
            var cached = await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.Internal, ids, 10);

            Assert.Equal(new[] { "L1", "L2", "L3" }, cached.Select(x => x.Id));
            // One id alone gives only its own lessons, L1 and L3, from the same cache; limit zero
            // cuts nothing.
            Assert.Equal(new[] { "L1", "L3" }, (await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.Internal, "Class-T-1A", 0)).Select(x => x.Id));
        }

        [Fact]
        public async Task Offline_ExternalGivesEmptyResultsAndLeavesTheCache()
        {
            // Fill the cache with studies and app settings while online, to show afterwards that
            // the offline calls left them.
            var studies = await App.StudyProvider.GetStudiesForUserAsync(Source.External);
            await App.AppSettingsProvider.GetAppSettingsAsync(Source.External);

            await AppFixture.OfflineAsync(async () =>
            {
                // Offline, External calls give empty results instead of throwing.
                Assert.Empty(await App.StudyProvider.GetStudiesForUserAsync(Source.External));
                Assert.Empty((await App.AppSettingsProvider.GetAppSettingsAsync(Source.External)).Messages);
                Assert.Empty(await App.ScheduleProvider.GetActivitiesByDayAsync(Source.External, DateTime.Today.AddDays(7)));
                // The subscription answers offline with a text instead of an exception.
                Assert.Equal("No connection", await App.RoosterFunctionsProvider.RoosterRegisterAndSendMailAsync());
                // An offline write still returns true, though the value does not reach the
                // Backend, as the read after going online shows.
                Assert.True(await App.SettingProvider.PutSettingAsync("Setting_Test_offline", "written"));
            });

            // The empty offline answer did not replace the cached studies.
            Assert.Equal(studies, await App.StudyProvider.GetStudiesForUserAsync(Source.Internal));
            // The current message from the online fetch is still there.
            Assert.NotNull(App.AppSettingsProvider.GetCurrentAppMessages());
            // Back online, the Backend has no value for the key written offline.
            Assert.Equal("", await App.SettingProvider.GetSettingAsync(Source.External, "Setting_Test_offline"));
        }

        [Fact]
        public async Task HttpErrors_AreRethrownAndAFailedWriteIsFalse()
        {
            // Signs in locally with a token the Backend did not issue, so its requests are
            // refused.
            Authentication.Instance.SignedIn("not-issued", DateTimeOffset.UtcNow.AddHours(1), "nobody@talvotec.nl");
            try
            {
                // The 401 reaches the caller as Refit's ApiException, with the status kept, not as
                // an empty result.
                var error = await Assert.ThrowsAsync<Refit.ApiException>(() => App.CourseResultProvider.GetCourseResultsAsync(Source.External, "10010"));
                Assert.Equal(System.Net.HttpStatusCode.Unauthorized, error.StatusCode);
                // A refused write returns false instead of throwing.
                Assert.False(await App.SettingProvider.PutSettingAsync("Setting_Test_denied", "x"));
                // Neither the app settings nor the subscription pass an error body off as their answer.
                Assert.Equal(System.Net.HttpStatusCode.NotFound, (await Assert.ThrowsAsync<Refit.ApiException>(() => App.AppSettingsProvider.GetAppSettingsAsync(Source.External))).StatusCode);
                Assert.Equal(System.Net.HttpStatusCode.NotFound, (await Assert.ThrowsAsync<Refit.ApiException>(() => App.RoosterFunctionsProvider.RoosterRegisterAndSendMailAsync())).StatusCode);
            }
            finally
            {
                // Signs the test student back in so the other tests of the collection run as that
                // account.
                await AppFixture.SignInAsAsync(AppFixture.Account);
            }
        }

        [Fact]
        public async Task JsonErrors_AreRethrownAndLeaveTheCacheAndAnEmptyAnswerIsNoAppSettings()
        {
            // Valid settings are fetched first, so the cache holds them when the failing fetch
            // below runs.
            await App.AppSettingsProvider.GetAppSettingsAsync(Source.External);
            // The Backend answers this account with app settings that cannot be deserialized.
            await AppFixture.SignInAsAsync("s100002@talvotec.nl");
            try
            {
                // The JSON error is rethrown as Newtonsoft's JsonSerializationException.
                await Assert.ThrowsAsync<Newtonsoft.Json.JsonSerializationException>(() => App.AppSettingsProvider.GetAppSettingsAsync(Source.External));
                // The hide flag still comes from the settings fetched before, so the failed read
                // left the cache as it was.
                Assert.True(App.AppSettingsProvider.GetHideContent());

                // This account gets an empty answer.
                await AppFixture.SignInAsAsync("s100003@talvotec.nl");
                // The empty answer becomes settings without messages and replaces the cached ones:
                // content is shown and there is no current message.
                Assert.Empty((await App.AppSettingsProvider.GetAppSettingsAsync(Source.External)).Messages);
                Assert.False(App.AppSettingsProvider.GetHideContent());
                Assert.Null(App.AppSettingsProvider.GetCurrentAppMessages());
            }
            finally
            {
                await AppFixture.SignInAsAsync(AppFixture.Account);
            }
        }

        [Fact]
        public async Task Dates_AreReadAsIsoDatesWhateverTheDeviceCalendar()
        {
            var culture = CultureInfo.CurrentCulture;
            // th-TH uses the Thai Buddhist calendar, whose years run 543 ahead of the Gregorian
            // ones, so any date read or written with the current culture would land in the wrong
            // year.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                Assert.Equal(new DateTime(2026, 11, 1), (await App.CourseResultProvider.GetCourseResultsAsync(Source.External, "10010"))[0].TestDate);
                Assert.Equal(new DateTime(2026, 11, 1), (await App.TestResultProvider.GetLastTestResultsAsync(Source.External, 3))[1].Date);
                Assert.Equal(new DateTime(2026, 11, 1), (await App.TestResultProvider.GetTestResultsAsync(Source.External, "10010", "PRG"))[1].TestDate);
                // Tomorrow's lessons are still found while the Thai calendar is current.
                Assert.Equal(new[] { "L1", "L2" }, (await App.ScheduleProvider.GetActivitiesByDayAsync(Source.External, DateTime.Today.AddDays(1))).Select(x => x.Id));
                var news = await App.NewsProvider.GetNewsItemsAsync(Source.External, NewsType.NewsItem, 10);
                Assert.Equal(new DateTime(2026, 12, 3), news.Single(x => x.Id == "n4").PublicationDate);
            }
            finally
            {
                // Puts the culture back for the other tests of the collection.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public async Task ScheduleIds_UnknownPrefixThrowsAndNoHyphenIsDemoMode()
        {
            // Room is not a known type prefix, so the id is refused with ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.External, "Room-1", 5));
            await App.ScheduleProvider.GetActivitiesByDayAsync(Source.External, DateTime.Today);

            // An id without a hyphen gives no lessons, and the cached schedule is empty
            // afterwards.
            Assert.Empty(await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.External, "demo", 5));
            Assert.Empty(Repository.TalvotecData.Schedule);
        }

        [Fact]
        public async Task UpcomingActivities_WithoutALimitStartEightWeeksBack()
        {
            var lessons = await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.External, "Class-T-1A", 0);

            // Without a limit the look-back starts eight weeks before today, so L4, earlier than
            // the upcoming L1, is included.
            Assert.Equal(new[] { "L4", "L1", "L3" }, lessons.Select(x => x.Id));
        }

        [Fact]
        public async Task ChosenSchedules_SaveAddsThenReplacesAndDeleteRemoves()
        {
            var settings = App.SettingProvider;
            var schedule = new Talvotec.App.Core.Model.Setting.SelectedSchedule { Id = "Programmeren", Type = "Course", Color = "#111111", Visible = true };
            // The first save adds the schedule.
            await settings.SaveSettingsSchedule(schedule);
            schedule.Color = "#222222";
            schedule.Visible = false;
            schedule.ShowOnStartpage = true;

            // Saving again with the same type and id replaces the entry rather than adding
            // another.
            Assert.True(await settings.SaveSettingsSchedule(schedule));
            var saved = (await settings.GetSettingsSchedule(Source.External)).Where(x => x.Id == "Programmeren").ToList();
            // Single proves no duplicate was added, and all three changed fields come back.
            Assert.Equal(("#222222", false, true), (Assert.Single(saved).Color, saved[0].Visible, saved[0].ShowOnStartpage));

            // The delete removes the entry, which the check below confirms.
            Assert.True(await settings.DeleteSettingsSchedule(schedule));
            Assert.DoesNotContain(await settings.GetSettingsSchedule(Source.External), x => x.Id == "Programmeren");
            // The flags of a schedule without them read as unset: no colour, hidden, not on the start page.
            var statistiek = (await settings.GetSettingsSchedule(Source.Internal)).Single(x => x.Id == "Statistiek");
            Assert.Equal(("", false), (statistiek.Color, statistiek.Visible));
            Assert.False((await settings.GetSettingsScheduleVisbility(Source.Internal))["Course-Statistiek"]);
        }

        [Fact]
        public async Task SelectableSchedules_AreFetchedWhenForcedOrADayOldAndElseAreTheCachedOnes()
        {
            var schedules = App.ScheduleProvider;
            // The forced fetch sets the time of the last update.
            await schedules.GetSelectableSchedulesAsync(Source.External, forceExternal: true);
            var fetched = Repository.TalvotecData.SelectableSchedulesLastUpdate;

            // Within a day of the last fetch, External gives the cached list without fetching, so
            // the time does not change.
            Assert.Equal(3, (await schedules.GetSelectableSchedulesAsync(Source.External)).Count);
            Assert.Equal(fetched, Repository.TalvotecData.SelectableSchedulesLastUpdate);
            Assert.Equal(3, (await schedules.GetSelectableSchedulesAsync(Source.Internal)).Count);

            // A time just over a day ago makes the cached list stale.
            Repository.TalvotecData.SelectableSchedulesLastUpdate = DateTime.Now.AddDays(-1).AddMinutes(-1);
            Assert.Equal(3, (await schedules.GetSelectableSchedulesAsync(Source.External)).Count);
            // The stale list was fetched again: its time now lies within the last minute.
            Assert.True(Repository.TalvotecData.SelectableSchedulesLastUpdate > DateTime.Now.AddMinutes(-1));
        }
    }
}
