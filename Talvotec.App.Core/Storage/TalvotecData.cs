/*
 * Holds the whole cached state of the app as one object with public fields, which Json.NET
 * serializes in full when Repository saves it. The field initializers give a new instance empty
 * collections and default models, and Clear brings an existing instance back to that state.
 */
using System;
using System.Collections.Generic;
using Talvotec.App.Core.Model.AppSettings;
using Talvotec.App.Core.Model.Domain;
using Talvotec.App.Core.Model.Schedule;

namespace Talvotec.App.Core.Storage
{
    public class TalvotecData
    {
        public Dictionary<string, string> Settings = new Dictionary<string, string>();

        public AppSettings AppSettings = new AppSettings();

        public List<LastTestResultModel> LastTestResults = new List<LastTestResultModel>();

        public Dictionary<string, List<TestResultModel>> TestResults =
            new Dictionary<string, List<TestResultModel>>();

        public Dictionary<string, List<CourseResultModel>> CourseResults =
            new Dictionary<string, List<CourseResultModel>>();

        public List<ScheduleModel> Schedule = new List<ScheduleModel>();
        public List<ScheduleModel> ScheduleUpcoming = new List<ScheduleModel>();
        
        public List<Schedule> SelectableSchedules = new List<Schedule>();
        /// <summary>
        /// Starts two days before the moment of construction, so a new instance never looks
        /// recently updated.
        /// </summary>
        public DateTime SelectableSchedulesLastUpdate = DateTime.Now.AddDays(-2);
        
        public List<StudyModel> Studies = new List<StudyModel>();
        public List<NewsModel> News = new List<NewsModel>();

        public UserInfoModel UserInfo = new UserInfoModel();
        public string LastSelectedStudy = string.Empty;

        /// <summary>
        ///     Wis alle data uit deze klasse voor resetten naar instellingen
        /// </summary>
        public void Clear()
        {
            // Collections are emptied in place, so code holding these list or dictionary
            // references sees them empty. AppSettings and UserInfo are replaced, so references to
            // the old objects keep their old contents. Nothing is written to disk here.
            Settings.Clear();
            AppSettings = new AppSettings();
            LastTestResults.Clear();
            TestResults.Clear();
            CourseResults.Clear();
            Schedule.Clear();
            ScheduleUpcoming.Clear();
            SelectableSchedules.Clear();
            // Uses the same two-days-back value as the initializer, so a cleared instance matches
            // a new one.
            SelectableSchedulesLastUpdate = DateTime.Now.AddDays(-2);
            Studies.Clear();
            News.Clear();
            UserInfo = new UserInfoModel();
            LastSelectedStudy = string.Empty;
        }
    }
}
