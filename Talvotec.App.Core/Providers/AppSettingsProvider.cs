/*
 * Supplies app settings either from the in-memory Repository cache or, when the device has
 * internet access and the authentication is valid, from the remote service. Fetched settings
 * replace the cached ones and are saved to disk before the cached copy is returned. The other
 * members read the active message and the hide-content flag from that same static cache, so they
 * show whatever the last fetch or cache load stored.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Model.AppSettings;
using Talvotec.App.Core.Services;
using Talvotec.App.Core.Storage;
using Xamarin.Essentials;

namespace Talvotec.App.Core.Providers
{
    public class AppSettingsProvider
    {
        private readonly AppSettingsService _appSettingService;

        private readonly ILogger<AppSettingsProvider> _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger<AppSettingsProvider>();

        public AppSettingsProvider(AppSettingsService appSettingsService)
        {
            _appSettingService = appSettingsService;
        }

        public async Task<AppSettings> GetAppSettingsAsync(Source source)
        {
            var settings = new AppSettings();
            // Declared before the try so the JsonException handler can attach the raw body to its
            // report.
            var json = string.Empty;
            try
            {
                switch (source)
                {
                    case Source.Internal:
                        settings = GetRepositoryResults();
                        break;

                    case Source.External:
                        // When offline or not authenticated, no request is made and the method
                        // returns the fresh default instance created above, not the cached
                        // settings.
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet &&
                            Authentication.Instance.Valid)
                        {
                            json = await _appSettingService.GetAppSettings(Authentication.Instance.LoggedInUser)
                                .ConfigureAwait(false);

                            // An empty or "null" body means no app settings.
                            settings = JsonConvert.DeserializeObject<AppSettings>(json) ?? new AppSettings();
                            // The settings are written to the repository first, so the object
                            // returned is the one the cache now holds and later reads see the same
                            // instance.
                            OverrideCache(settings);

                            settings = GetRepositoryResults();
                        }

                        break;

                    default:
                        settings = new AppSettings();
                        break;
                }
            }
            catch (JsonException ex)
            {
                // A parse failure is tracked with the raw JSON and the logged-in user id, then
                // rethrown to the caller.
                AnalyticsManager.TrackError(_logger, ex, new Dictionary<string, string>
                {
                    ["Json"] = json,
                    ["UserId"] = Authentication.Instance.LoggedInUser
                });
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return settings;
        }

        public AppMessage GetCurrentAppMessages()
        {
            // Find returns the first message whose Active is true, or null when none is active.
            return Repository.TalvotecData.AppSettings.Messages.Find(x => x.Active);
        }

        public bool GetHideContent()
        {
            return Repository.TalvotecData.AppSettings.HideContent;
        }

        private AppSettings GetRepositoryResults()
        {
            return Repository.TalvotecData.AppSettings;
        }

        private void OverrideCache(AppSettings serviceAppSettings)
        {
            Repository.TalvotecData.AppSettings = serviceAppSettings;
            Repository.SaveAppCache();
        }
    }
}
