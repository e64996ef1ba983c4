// The example: does Android's part (Forms' platform, the sign-in) with stand-ins, starts the real
// App, and prints the signed-in user's lessons of one week, as the timetable page would.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Talvotec.App.Core.Enum;

namespace Talvotec.Stubs.Host
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Host <account> [yyyy-MM-dd]");
                return 2;
            }
            BackendAuthenticator.Account = args[0];
            var date = args.Length > 1 ? DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture) : DateTime.Today;

            var app = Start();
            await app.Started;

            var monday = date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
            var lessons = await app.ScheduleProvider.GetActivitiesByWeekAsync(Source.External, monday, monday.AddDays(6));
            Console.WriteLine($"Lessons of {args[0]} in the week of {monday:yyyy-MM-dd}: {lessons.Count}");
            foreach (var lesson in lessons)
                Console.WriteLine($"{lesson.Starttijd:ddd yyyy-MM-dd HH:mm}-{lesson.Eindtijd:HH:mm}  {lesson.Vaknaam}  {lesson.Lokaal}  {lesson.Docent}");
            return 0;
        }

        /// <summary>
        /// What MainActivity does on Android: the platform first, then new App() and its start.
        /// </summary>
        public static App.Forms.App Start()
        {
            HostPlatform.Init();
            var app = new App.Forms.App();
            app.SendStart();
            return app;
        }
    }
}
