/*
 * Stores cache files as plain text in Settings.DataFolder and reads them back through Json.NET;
 * the Dependency attribute makes it the ICacheIO that DependencyService.Get returns.
 */
using System.IO;
using Newtonsoft.Json;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Interfaces;
using Talvotec.App.Core.Storage;
using Xamarin.Forms;

[assembly: Dependency(typeof(CacheIO))]
namespace Talvotec.App.Core.Storage
{
    /// <summary>
    /// Keeps each cache file in the app's data folder.
    /// </summary>
    public class CacheIO : ICacheIO
    {
        private static string PathOf(string filename) => Path.Combine(Settings.DataFolder, filename);

        public bool Exists(string filename)
        {
            return File.Exists(PathOf(filename));
        }

        public T Load<T>(string filename)
        {
            // Expects the file to hold JSON of T as written by Save; a missing file makes
            // File.ReadAllText throw, so callers check Exists first.
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(PathOf(filename)));
        }

        public void Save(string filename, string data)
        {
            File.WriteAllText(PathOf(filename), data);
        }
    }
}
