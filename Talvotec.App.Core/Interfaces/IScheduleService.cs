using System;
using System.Threading.Tasks;
using Refit;

namespace Talvotec.App.Core.Interfaces {
    /// <summary>
    /// Calls return raw response bodies, and callers pass the complete Authorization header value.
    /// </summary>
    public interface IScheduleService {
        [Get("/v2/Klas")]
        Task<string> GetClasses([Header("Authorization")] string authHeader);

        [Get("/v2/Vak")]
        Task<string> GetCourses([Header("Authorization")] string authHeader);

        /// <summary>
        /// The L suffix marks fromTime as a long literal; filtering on end time keeps lessons
        /// already in progress. The query is sent unescaped, so its extra options ("$top=5") apply;
        /// ScheduleService escapes the ids beforehand.
        /// </summary>
        [QueryUriFormat(UriFormat.Unescaped)]
        [Get("/v2/Klas/{classId}/Les?$orderby=starttijd&$filter=eindtijd gt {fromTime}L&{query}")]
        Task<string> GetClassActivities([Header("Authorization")] string authHeader, string classId, long fromTime, string query);

        [QueryUriFormat(UriFormat.Unescaped)]
        [Get("/v2/Vak/{courseId}/Les?$orderby=starttijd&$filter=eindtijd gt {fromTime}L&{query}")]
        Task<string> GetCourseActivities([Header("Authorization")] string authHeader, string courseId, long fromTime, string query);

        [Get("/v2/Persons/{userId}/Rooster?culture={culture}&orderby=starttijd")]
        Task<string> GetActivitiesForUser([Header("Authorization")] string authHeader, string userId, string culture);
    }
}
