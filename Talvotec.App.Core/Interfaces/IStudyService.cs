/*
 * Refit contract: the studies of a user in one culture, as raw text, authorized per call.
 */
using System.Threading.Tasks;
using Refit;

namespace Talvotec.App.Core.Interfaces {
    public interface IStudyService {
        [Get("/v2/Persons/{userId}/Studies?culture={culture}")]
        Task<string> GetStudiesForUser([Header("Authorization")] string authHeader, string userId, string culture);
    }
}
