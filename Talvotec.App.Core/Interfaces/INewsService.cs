/*
 * Refit contract: a user's news as raw text; culture and onlyNotExpired go into the query string.
 */
using System.Threading.Tasks;
using Refit;

namespace Talvotec.App.Core.Interfaces {
    public interface INewsService {
        [Get("/v2/Persons/{userId}/News?culture={culture}&onlyNotExpired={onlyNotExpired}")]
        Task<string> GetNewsItems([Header("Authorization")] string authHeader, string userId, string culture, bool onlyNotExpired);
    }
}
