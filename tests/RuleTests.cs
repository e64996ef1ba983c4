using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Model.Domain;
using Talvotec.App.Core.Storage;
using Xunit;

namespace Talvotec.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    [Collection("App")]
    public class RuleTests
    {
        private readonly AppFixture _fixture;
        private Talvotec.App.Forms.App App => _fixture.App;

        public RuleTests(AppFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task LastTestResults_AreFoundAgainAfterARestart()
        {
            Repository.TalvotecData.LastTestResults = new List<LastTestResultModel>();
            Repository.SaveAppCache();

            await App.TestResultProvider.GetLastTestResultsAsync(Source.External, 3);
            Repository.InitAppCache();

            Assert.Equal(new[] { "t3", "t2", "t1" }, (await App.TestResultProvider.GetLastTestResultsAsync(Source.Internal, 3)).Select(x => x.Id));
        }

        [Fact]
        public async Task UpcomingActivities_InternalFindsWhatExternalCachedForIdsWithAHyphen()
        {
            var ids = new List<string> { "Class-T-1A", "Course-Statistiek" };
            await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.External, ids, 10);

            var cached = await App.ScheduleProvider.GetUpcomingActivitiesAsync(Source.Internal, ids, 10);

            Assert.Equal(new[] { "L1", "L2", "L3" }, cached.Select(x => x.Id));
        }
    }
}
