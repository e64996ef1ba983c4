/*
 * The Forms application: its constructor builds one provider per service, with one
 * ServiceInformationFactory shared by all nine services, loads the on-device cache through
 * Repository.InitAppCache, and sets a bare ContentPage as the main page. OnStart launches
 * StartAsync without waiting for it and keeps its task in Started.
 */
using System.Threading.Tasks;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Interfaces;
using Talvotec.App.Core.Providers;
using Talvotec.App.Core.Services;
using Talvotec.App.Core.Storage;
using Xamarin.Forms;

namespace Talvotec.App.Forms
{
    /// <summary>
    /// Creates the providers, each on its service, for the pages that call them, and loads the cache.
    /// </summary>
    public class App : Application
    {
        public AppSettingsProvider AppSettingsProvider { get; }
        public CourseResultProvider CourseResultProvider { get; }
        public NewsProvider NewsProvider { get; }
        public RoosterFunctionsProvider RoosterFunctionsProvider { get; }
        public ScheduleProvider ScheduleProvider { get; }
        public SettingProvider SettingProvider { get; }
        public StudyProvider StudyProvider { get; }
        public TestResultProvider TestResultProvider { get; }
        public UserInfoProvider UserInfoProvider { get; }

        /// <summary>
        /// Completes when the start (sign-in, settings migration) has finished.
        /// </summary>
        public Task Started { get; private set; } = Task.CompletedTask;

        public App()
        {
            var factory = new ServiceInformationFactory();
            AppSettingsProvider = new AppSettingsProvider(new AppSettingsService(factory));
            CourseResultProvider = new CourseResultProvider(new CourseResultService(factory));
            NewsProvider = new NewsProvider(new NewsService(factory));
            RoosterFunctionsProvider = new RoosterFunctionsProvider(new RoosterFunctionsService(factory));
            ScheduleProvider = new ScheduleProvider(new ScheduleService(factory));
            SettingProvider = new SettingProvider(new SettingService(factory));
            StudyProvider = new StudyProvider(new StudyService(factory));
            TestResultProvider = new TestResultProvider(new TestResultService(factory));
            UserInfoProvider = new UserInfoProvider(new UserInfoService(factory));

            Repository.InitAppCache();

            MainPage = new ContentPage { Title = "Talvotec" };
        }

        protected override void OnStart()
        {
            // OnStart returns at once; a failure of sign-in or of the migration is held in the
            // task and surfaces only when Started is awaited.
            Started = StartAsync();
        }

        private async Task StartAsync()
        {
            // Valid is false when no token is held or it has expired, so a first start in a
            // process always signs in.
            if (!Authentication.Instance.Valid)
                await DependencyService.Get<IAuthenticator>().SignInAsync().ConfigureAwait(false);

            // Runs after sign-in, so Authentication.Instance already holds a token; because of
            // ConfigureAwait(false) this step can continue on a thread-pool thread rather than the
            // UI thread.
            await SettingProvider.Migration1().ConfigureAwait(false);
        }
    }
}
