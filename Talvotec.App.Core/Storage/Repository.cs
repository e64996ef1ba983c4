/*
 * Holds the app's single in-memory TalvotecData and moves it to and from a JSON cache file named
 * after the device id, through an ICacheIO resolved from the Xamarin.Forms DependencyService.
 * Until InitAppCache runs, readers see an empty default instance. SaveAppCache writes the whole
 * object. Both methods report errors and swallow them.
 */
using System;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Interfaces;
using Talvotec.App.Core.Model.AppSettings;
using Talvotec.App.Core.Providers;
using Xamarin.Forms;

namespace Talvotec.App.Core.Storage
{
    public static class Repository
    {
        private static readonly ILogger _logger = ApplicationInsights.GetLoggerFactory()
            .CreateLogger(nameof(Repository));

        public static TalvotecData TalvotecData { get; private set; } = new TalvotecData();
        private static readonly ICacheIO _cacheIo = DependencyService.Get<ICacheIO>();

        public static void InitAppCache()
        {
            try
            {
                // A missing file keeps the current data, and a null load result is replaced by an
                // empty instance; on an exception the current data stays.
                if (_cacheIo.Exists(CacheFilename))
                    TalvotecData = _cacheIo.Load<TalvotecData>(CacheFilename) ?? new TalvotecData();
            }
            catch (Exception ex)
            {
                AnalyticsManager.TrackError(_logger, ex);
            }
        }

        public static void SaveAppCache()
        {
            try
            {
                // The whole object is serialized each time, not only the changed part.
                var data = JsonConvert.SerializeObject(TalvotecData);
                _cacheIo.Save(CacheFilename, data);
            }
            catch (Exception ex)
            {
                AnalyticsManager.TrackError(_logger, ex);
            }
        }

        /// <summary>
        /// The Guid is formatted in its default hyphenated form of 32 hex digits, followed by
        /// ".json".
        /// </summary>
        private static string CacheFilename => CreateJsonFilename(Settings.DeviceID);

        private static string CreateJsonFilename(Guid guid)
        {
            return $"{guid}.json";
        }
    }
}
