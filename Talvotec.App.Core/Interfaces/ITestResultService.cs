/*
 * Refit contract for test results: a user's newest few across studies, or all of one course in one
 * study, each as raw text.
 */
using System.Threading.Tasks;
using Refit;

namespace Talvotec.App.Core.Interfaces {
    public interface ITestResultService {
        /// <summary>
        /// The newest test dates come first.
        /// </summary>
        [Get("/v2/Persons/{userId}/Testresults?culture={culture}&$top={limit}")]
        Task<string> GetTestResultsLast([Header("Authorization")] string authHeader, string userId, string culture, int limit);

        /// <summary>
        /// isat and courseAbbr pick the study and the course in the route.
        /// </summary>
        [Get("/v2/Persons/{userId}/Studies/{isat}/Courses/{courseAbbr}/Testresults?culture={culture}")]
        Task<string> GetTestResultsAll([Header("Authorization")] string authHeader, string userId, string isat, string courseAbbr, string culture);
    }
}
