/*
 * Refit contract: fetches a user's app settings as raw response text.
 */
using System.Threading.Tasks;
using Refit;

namespace Talvotec.App.Core.Interfaces {
    public interface IAppSettingsService {
        [Get("/appsettings/{userId}")]
        Task<string> GetAppSettings(string userId);
    }
}
