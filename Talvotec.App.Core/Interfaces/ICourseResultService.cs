/*
 * Refit contract: a user's course results in one study and culture, as raw text, authorized per
 * call.
 */
using System.Threading.Tasks;
using Refit;

namespace Talvotec.App.Core.Interfaces {
    public interface ICourseResultService {
        [Get("/v2/Persons/{userId}/Studies/{isat}/Courseresults?culture={culture}")]
        Task<string> GetCourseResults([Header("Authorization")] string authHeader, string userId, string isat, string culture);
    }
}
