/*
 * Refit contract for a user's settings: read one, read all, or write one, each returned as raw
 * response text with the Authorization header passed per call.
 */
using System.Threading.Tasks;
using Refit;

namespace Talvotec.App.Core.Interfaces {
    public interface ISettingService {
        /// <summary>
        /// An unset setting gives an empty body.
        /// </summary>
        [Get("/v2/Persons/{userId}/Settings/{settingId}")]
        Task<string> GetSetting([Header("Authorization")] string authHeader, string userId, string settingId);

        [Get("/v2/Persons/{userId}/Settings")]
        Task<string> GetAllSettings([Header("Authorization")] string authHeader, string userId);

        /// <summary>
        /// Refit sends the string value as the request body unchanged.
        /// </summary>
        [Put("/v2/Persons/{userId}/Settings/{settingId}")]
        Task<string> PutSetting([Header("Authorization")] string authHeader, string userId, string settingId, [Body] string value);
    }
}
