// Stand-in for the app's three web services (the main API, app settings, the timetable functions)
// and its sign-in, which can't be had here. It answers from a JSON data file: see data.json.
using System.Collections.Concurrent;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Talvotec.Stubs.Backend
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var dataFile = args.FirstOrDefault(a => !a.StartsWith("--") && a.EndsWith(".json"))
                           ?? throw new ArgumentException("usage: Backend <data.json> [--urls http://localhost:5080]");
            var app = Create(dataFile, args.Where(a => a != dataFile).ToArray());
            await app.RunAsync();
        }

        /// <summary>
        /// Builds the service on the given data file; listens on http://localhost:5080 unless --urls says otherwise.
        /// </summary>
        public static WebApplication Create(string dataFile, string[] args)
        {
            var builder = WebApplication.CreateSlimBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://localhost:5080");
            var app = builder.Build();
            new Backend(JsonNode.Parse(File.ReadAllText(dataFile)).AsObject()).Map(app);
            return app;
        }
    }

    public class Backend
    {
        private readonly JsonObject _data;
        private readonly ConcurrentDictionary<string, DateTimeOffset> _tokens = new();
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, string>> _settings = new();
        private readonly ConcurrentDictionary<string, bool> _subscriptions = new();

        public Backend(JsonObject data)
        {
            _data = data;
            foreach (var person in Array("persons"))
            {
                var settings = _settings.GetOrAdd((string)person["id"], _ => new());
                foreach (var setting in person["settings"]?.AsObject() ?? new JsonObject())
                    settings[setting.Key] = (string)setting.Value;
            }
        }

        public void Map(WebApplication app)
        {
            app.MapPost("/token", Token);

            var v2 = app.MapGroup("/v2").AddEndpointFilter(async (context, next) =>
                Authorized(context.HttpContext.Request) ? await next(context) : Results.Unauthorized());
            v2.MapGet("/Klas", () => ListJson(Array("classes")));
            v2.MapGet("/Vak", () => ListJson(Array("courses")));
            v2.MapGet("/Klas/{classId}/Les", (string classId, HttpRequest request) =>
                ListJson(LessonsAfter(request, Lessons().Where(x => Groups(x).Contains(classId)))));
            v2.MapGet("/Vak/{courseId}/Les", (string courseId, HttpRequest request) =>
                ListJson(LessonsAfter(request, Lessons().Where(x => (string)x["vaknaam"] == courseId))));
            v2.MapGet("/Persons/{userId}/Rooster", (string userId) => WithPerson(userId, person =>
            {
                var classes = Strings(person["classes"]);
                var courses = Strings(person["courses"]);
                return ListJson(Lessons().Where(x => Groups(x).Any(classes.Contains) || courses.Contains((string)x["vaknaam"]))
                    .OrderBy(x => (long)x["starttijd"]));
            }));
            v2.MapGet("/Persons/{userId}", (string userId) => WithPerson(userId, person => Json(new JsonObject
            {
                ["id"] = (string)person["id"],
                ["displayName"] = person["name"]?.DeepClone(),
                ["WH_inschrijvingen"] = person["enrolments"]?.DeepClone() ?? new JsonArray()
            })));
            v2.MapGet("/Persons/{userId}/Studies", (string userId) => WithPerson(userId, person =>
                ListJson(Items(person, "studies").Select(x => new JsonObject { ["WH_study"] = x.DeepClone() }))));
            v2.MapGet("/Persons/{userId}/Testresults", (string userId, HttpRequest request) => WithPerson(userId, person =>
                ListJson(Items(person, "testResults").OrderByDescending(x => (string)x["testdate"], StringComparer.Ordinal)
                    .Take(int.TryParse(request.Query["$top"], out var top) ? top : int.MaxValue))));
            v2.MapGet("/Persons/{userId}/Studies/{isat}/Courses/{courseAbbr}/Testresults", (string userId, string isat, string courseAbbr) =>
                WithPerson(userId, person => ListJson(Items(person, "testResults")
                    .Where(x => (string)x["WH_study"]?["isatcode"] == isat && (string)x["course"]?["abbr"] == courseAbbr))));
            v2.MapGet("/Persons/{userId}/Studies/{isat}/Courseresults", (string userId, string isat) => WithPerson(userId, person =>
                ListJson(Items(person, "courseResults").Where(x => (string)x["WH_study"]?["isatcode"] == isat))));
            v2.MapGet("/Persons/{userId}/News", (string userId, bool onlyNotExpired) => WithPerson(userId, person =>
                ListJson(Items(person, "news").Where(x => !onlyNotExpired || x["WH_endDate"] == null || DateTime.Parse((string)x["WH_endDate"], CultureInfo.InvariantCulture) >= DateTime.Now))));

            v2.MapGet("/Persons/{userId}/Settings", (string userId) =>
                ListJson(SettingsOf(userId).OrderBy(x => x.Key).Select(x => Setting(x.Key, x.Value))));
            v2.MapGet("/Persons/{userId}/Settings/{settingId}", (string userId, string settingId) =>
                SettingsOf(userId).TryGetValue(settingId, out var value) ? Json(Setting(settingId, value)) : Results.Text(string.Empty));
            v2.MapPut("/Persons/{userId}/Settings/{settingId}", async (string userId, string settingId, HttpRequest request) =>
            {
                var value = await new StreamReader(request.Body).ReadToEndAsync();
                SettingsOf(userId)[settingId] = value;
                return Json(Setting(settingId, value));
            });

            // A person without app settings gets an empty body.
            app.MapGet("/appsettings/{userId}", (string userId) => WithPerson(userId, person =>
                person["appSettings"] is JsonNode settings ? Json(settings.DeepClone()) : Results.Text(string.Empty)));

            app.MapPost("/api/RoosterRegisterAndSendMail", (string culture, string userId) =>
            {
                var person = PersonWithAccount(userId);
                if (person == null)
                    return Results.NotFound(new { msg = culture == "NL" ? "Onbekend account." : "Unknown account." });
                if (!_subscriptions.TryAdd(userId, true))
                    return Json(new JsonObject { ["msg"] = culture == "NL" ? "U bent al aangemeld voor het rooster-abonnement." : "You are already registered for the timetable subscription." });
                Console.WriteLine($"Mail to {userId}: " + (culture == "NL"
                    ? $"Uw rooster-abonnement staat klaar: webcal://localhost/rooster/{person["id"]}.ics"
                    : $"Your timetable subscription is ready: webcal://localhost/rooster/{person["id"]}.ics"));
                return Json(new JsonObject { ["msg"] = culture == "NL" ? "U bent aangemeld; er is een bevestiging gemaild." : "You are registered; a confirmation has been mailed." });
            });
        }

        /// <summary>
        /// Unlike the app's MsalAuthenticator, which signs in through MSAL, this endpoint hands a
        /// one-hour token to any account listed in the data file and asks for no credential.
        /// </summary>
        private async Task<IResult> Token(HttpRequest request)
        {
            var account = (string)(await JsonNode.ParseAsync(request.Body))?["account"];
            if (account == null || PersonWithAccount(account) == null)
                return Results.Unauthorized();
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            var expiresOn = DateTimeOffset.UtcNow.AddHours(1);
            _tokens[token] = expiresOn;
            return Json(new JsonObject { ["accessToken"] = token, ["expiresOn"] = expiresOn, ["account"] = account });
        }

        private bool Authorized(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") && _tokens.TryGetValue(header.Substring(7), out var expiresOn) && expiresOn > DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// The lessons ending after the $filter's time, by start time, cut to $top.
        /// </summary>
        private static IEnumerable<JsonNode> LessonsAfter(HttpRequest request, IEnumerable<JsonNode> lessons)
        {
            var from = Regex.Match(request.Query["$filter"].ToString(), @"eindtijd gt (\d+)L");
            var result = lessons.Where(x => !from.Success || (long)x["eindtijd"] > long.Parse(from.Groups[1].Value))
                .OrderBy(x => (long)x["starttijd"]);
            return int.TryParse(request.Query["$top"], out var top) ? result.Take(top) : result;
        }

        private IResult WithPerson(string userId, Func<JsonNode, IResult> answer)
        {
            var person = Array("persons").FirstOrDefault(x => (string)x["id"] == userId);
            return person == null ? Results.NotFound() : answer(person);
        }

        private ConcurrentDictionary<string, string> SettingsOf(string userId) => _settings.GetOrAdd(userId, _ => new());

        private static JsonObject Setting(string key, string value) => new() { ["key"] = key, ["value"] = value };

        private IEnumerable<JsonNode> Array(string name) => Items(_data, name);

        private JsonNode PersonWithAccount(string account) => Array("persons").FirstOrDefault(x => (string)x["account"] == account);

        private static IEnumerable<JsonNode> Items(JsonNode node, string name) => node[name]?.AsArray() ?? new JsonArray();

        private IEnumerable<JsonNode> Lessons() => Array("lessons");

        private static string[] Groups(JsonNode lesson) =>
            ((string)lesson["groepcode"] ?? string.Empty).Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

        private static List<string> Strings(JsonNode array) => array?.AsArray().Select(x => (string)x).ToList() ?? new List<string>();

        private static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json");

        private static IResult ListJson(IEnumerable<JsonNode> nodes) => Json(new JsonArray(nodes.Select(x => x.DeepClone()).ToArray()));
    }
}
