/*
 * Refit contract: a user's basic person record as raw text, authorized per call.
 */
using System.Threading.Tasks;
using Refit;

namespace Talvotec.App.Core.Interfaces {
    public interface IUserInfoService {
        [Get("/v2/Persons/{userId}")]
        Task<string> GetBasicInfoForUser([Header("Authorization")] string authHeader, string userId);
    }
}
