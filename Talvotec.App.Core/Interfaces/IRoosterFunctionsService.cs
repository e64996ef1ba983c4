/*
 * Refit contract: a bodiless POST to RoosterRegisterAndSendMail, with culture and userId in the
 * query string.
 */
using System.Threading.Tasks;
using Refit;

namespace Talvotec.App.Core.Interfaces {
    public interface IRoosterFunctionsService {
        [Post("/api/RoosterRegisterAndSendMail?culture={culture}&userId={userId}")]
        Task<string> RoosterRegisterAndSendMail([Header("Authorization")] string authHeader, string culture, string userId);
    }
}
