/*
 * Runs the core's managers and web client against a local server on the test data, checking what
 * they store in SQLite and what they post. ServerFixture starts the server on a free port and
 * makes it the process's HTTP proxy. It installs a fresh Flurl client factory, opens a database in
 * a new app folder and gives Xamarin.Forms enough of a platform for the parser. Dispose puts the
 * proxy and factory back and stops the server. xUnit builds one fixture for the test class, so its
 * tests share the server, its record of posts and the database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using AlroNia.Core.Configuration;
using AlroNia.Core.Helpers;
using AlroNia.Core.Managers;
using AlroNia.Core.Repositories;
using AlroNia.Core.Services;
using AlroNia.Core.Web;
using Flurl.Http;
using Flurl.Http.Configuration;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace AlroNia.Tests
{
    /// <summary>
    /// The stand-in server on the tests' data in data/server, on a port of its own, and a fresh app folder with
    /// its database. The app asks Dev's addresses (localhost:5080); the server receives those requests as
    /// the process's HTTP proxy, so a server already running on 5080 does not interfere.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public readonly string DataDir;
        readonly WebApplication _server;
        /// <summary>
        /// Both are process-wide settings, captured here so Dispose can put them back for other
        /// test classes.
        /// </summary>
        readonly IWebProxy _proxy = HttpClient.DefaultProxy;
        readonly IFlurlClientFactory _flurlClients = FlurlHttp.GlobalSettings.FlurlClientFactory;

        public ServerFixture() : this("server")
        {
        }

        protected ServerFixture(string data)
        {
            DataDir = Path.Combine(AppContext.BaseDirectory, "data", data);
            Stubs.AppFolder.Path = Directory.CreateTempSubdirectory("alronia-server-tests").FullName;
            // Port 0 lets the system choose a free port; the address actually bound is read back
            // from Urls on the next line.
            _server = Stubs.Server.Start(DataDir, "http://127.0.0.1:0");
            Url = _server.Urls.First();
            HttpClient.DefaultProxy = new WebProxy(Url);
            FlurlHttp.GlobalSettings.FlurlClientFactory = new PerHostFlurlClientFactory(); // Flurl keeps a client per host, with the proxy of its time
            // Comes after the app folder is set, since TestSqlite opens its file there when
            // constructed.
            Repositories = new RepositoriesContainer(new TestSqlite());
            // Parser asks DependencyService for the screen density; without the Android start there are no platform services.
            try { DependencyService.Get<IDisplayService>(); }
            catch (InvalidOperationException) { Device.PlatformServices = DispatchProxy.Create<IPlatformServices, NoPlatform>(); }
            // Registered only when nothing is registered yet, so a later fixture in the same
            // process does not register a second service.
            if (DependencyService.Get<IDisplayService>() == null)
                DependencyService.RegisterSingleton<IDisplayService>(new Xhdpi());
        }

        public string Url { get; }

        public RepositoriesContainer Repositories { get; }

        /// <summary>
        /// Fetches the server's record of posted requests and keeps the bodies whose path ends with
        /// pathEnd, in recorded order. Each body is deep-cloned because a JsonNode can belong to
        /// only one parent, and adding it to the new array as it stands would throw.
        /// </summary>
        public async Task<JsonArray> Posted(string pathEnd)
        {
            var all = JsonNode.Parse(await new HttpClient().GetStringAsync(Url + "/_posted")).AsArray();
            return new JsonArray(all.Where(p => ((string)p["path"]).EndsWith(pathEnd)).Select(p => p["body"].DeepClone()).ToArray());
        }

        /// <summary>
        /// Restores the global proxy and Flurl factory before stopping the server, blocking until
        /// both the stop and the dispose finish.
        /// </summary>
        public void Dispose()
        {
            HttpClient.DefaultProxy = _proxy;
            FlurlHttp.GlobalSettings.FlurlClientFactory = _flurlClients;
            _server.StopAsync().Wait();
            _server.DisposeAsync().AsTask().Wait();
        }

        public class NoPlatform : DispatchProxy
        {
            /// <summary>
            /// Every platform call returns null except GetAssemblies, which gets the loaded
            /// assemblies.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) => method.Name == "GetAssemblies" ? AppDomain.CurrentDomain.GetAssemblies() : null;
        }

        class Xhdpi : IDisplayService
        {
            public string GetDpiScale() => "Android-xhdpi";
        }

        class TestSqlite : ISqlite
        {
            readonly SQLite.Net.Async.SQLiteAsyncConnection _connection =
                new SQLite.Net.Async.SQLiteAsyncConnection(Path.Combine(Stubs.AppFolder.Path, Core.Constants.Persistence.SqliteFileName));

            public SQLite.Net.Async.SQLiteAsyncConnection GetConnection() => _connection;
        }
    }

    /// <summary>
    /// One ServerFixture serves every test here. Data that one test syncs, stores or posts stays
    /// visible to the others, whatever order they run in.
    /// </summary>
    public class ServerTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture _f;
        readonly IConfiguration _config = ConfigurationManager.Current;

        public ServerTests(ServerFixture f)
        {
            _f = f;
        }

        [Fact]
        public async Task SyncSites_StoresSitesCategoriesOffersResourcesAndAddresses()
        {
            await new SitesManager(new OAuth2WebClient(), _f.Repositories).SyncSites();

            var r = _f.Repositories;
            Assert.Equal(new[] { "Horeca", "Winkels" }, (await r.CategoriesRepository.GetAllAsync()).Select(c => c.Id).OrderBy(c => c));
            Assert.Equal(new[] { "Boekhandel De Kade", "Café Noord" }, (await r.SitesRepository.GetAllAsync()).Select(s => s.Name).OrderBy(n => n));
            Assert.Equal("10% korting", Assert.Single(await r.OffersRepository.GetAllAsync()).TagLine);
            Assert.Equal(new[] { "s11_a", "s11_b", "s11_c" }, (await r.ResourcesRepository.GetAllAsync()).Select(x => x.Id).OrderBy(x => x));
            var addresses = (await r.AddressesRepository.GetAllAsync()).OrderBy(a => a.Id).ToList();
            Assert.Equal(51.4416, addresses[0].Latitude);
            // The addresses are ordered by Id so that index 0 and index 1 are fixed.
            Assert.Equal(181, addresses[1].Latitude); // no coordinates
        }

        [Fact]
        public async Task ActivitiesOverview_SyncsOnlyWhenLastModifiedChanged_DetailOnDemand()
        {
            var manager = new ActivitiesManager(_f.Repositories);
            Assert.True(await manager.SyncActivitiesList());
            Assert.Equal(2, (await manager.GetLocalActivities()).Count());
            // The second sync finds nothing changed and reports false.
            Assert.False(await manager.SyncActivitiesList());

            var overview = Path.Combine(_f.DataDir, "events", "overview.nl.json");
            // Sets the overview's write time back a minute so the next list sync sees a change. A
            // full minute keeps the new time distinct even at a coarse timestamp resolution.
            File.SetLastWriteTimeUtc(overview, File.GetLastWriteTimeUtc(overview).AddMinutes(-1));
            Assert.True(await manager.SyncActivitiesList());

            // The list sync alone leaves activities whose details have not been fetched.
            Assert.False(await manager.AreAllActivitiesSynced());
            var detail = await manager.SyncActivity(359);
            Assert.Equal(("Professional", 12.5, true), (detail.TargetGroup, detail.RegistrationCost, detail.RegistrationRequired));
            // A cost sent as text reads the same on a phone whose culture writes a decimal comma.
            var culture = CultureInfo.CurrentCulture;
            // nl-NL writes a decimal comma. The next line turns the numeric cost into the string
            // "12.50" and still expects 12.5.
            CultureInfo.CurrentCulture = new CultureInfo("nl-NL");
            try
            {
                Assert.Equal(12.5, Parser.ParseActivity(File.ReadAllText(Path.Combine(_f.DataDir, "events", "359.nl.json")).Replace("12.5", "\"12.50\"")).RegistrationCost);
            }
            finally
            {
                // Restored in finally so a failed assert does not leave the thread's culture
                // changed for later tests.
                CultureInfo.CurrentCulture = culture;
            }
            // Fetching the detail on demand stored a LastModified on the activity's row.
            Assert.NotNull((await _f.Repositories.ActivitiesRepository.GetByIdAsync(359)).LastModified);
        }

        [Fact]
        public async Task FestivalSpaces_SyncThenEnterAndExit_PostsEntryAndExitWithOneKey()
        {
            var notifications = new RecordingNotifications();
            var manager = new CallelorSmartSpacesManager(new OAuth2WebClient(), _f.Repositories, notifications);
            await manager.SyncCallelorSmartSpaces();
            var space = Assert.Single(await manager.GetAllCallelorSmartSpacesAsync());
            Assert.Equal((359, "text", "Welkom."), (space.DrupalId, space.NotificationAction, space.FirstEntryDutchText));

            // Entering then leaving space 1 schedules the entry's text notification and then the
            // exit's survey, as the next assert records.
            await manager.DidEnterAsync(1);
            await manager.DidExitAsync(1);
            Assert.Equal(new[] { "text Welkom.", "survey Gesprekken" }, notifications.Scheduled);

            var events = await _f.Posted("/applications/" + _config.AdminCallelorApplicationId + "/events");
            Assert.Equal(new[] { "Entry", "Exit" }, events.Select(e => (string)e["EventType"]));
            Assert.All(events, e => Assert.Equal(1, (int)e["SmartSpaceId"]));
            // The Entry and Exit posts carry the same EventKey.
            Assert.Equal((string)events[0]["EventKey"], (string)events[1]["EventKey"]);
        }

        [Fact]
        public async Task SendSurvey_PostsTheScoreUnderTheConfiguredKeys()
        {
            var manager = new SurveyManager(_f.Repositories);
            // The one-argument overload posts to the city survey URL and the two-argument overload
            // to the festival one. Each is found by the path of its configured URL.
            await manager.SendSurvey("7");
            await manager.SendSurvey(3, "9");

            var city = Assert.Single(await _f.Posted(new Uri(_config.SurveyApiURL).AbsolutePath));
            Assert.Equal("7", (string)city[_config.SurveyAnswerEntryKey]);
            var festival = Assert.Single(await _f.Posted(new Uri(_config.CALLELORSurveyApiURL).AbsolutePath));
            Assert.Equal(("3", "9"), ((string)festival[_config.CALLELORSmartSpaceIdSurveyEntryKey], (string)festival[_config.CALLELORAnswerSurveyEntryKey]));
        }

        [Fact]
        public async Task RefusedToken_IsFetchedAgainAndTheRequestRetriedOnce()
        {
            var client = new OAuth2WebClient();
            var segments = new[] { "v1", "applications", _config.AdminApplicationId, "contents" };
            var first = await client.Get(false, segments);
            // Counts the token requests so far, because the shared server has recorded those of
            // earlier tests too.
            var tokens = (await _f.Posted("/token")).Count;

            await new HttpClient().DeleteAsync(_f.Url + "/_tokens"); // the server forgets every token

            // The same content comes back although the old token was refused. The next line checks
            // that exactly one new token was requested.
            Assert.Equal(first, await client.Get(false, segments));
            Assert.Equal(tokens + 1, (await _f.Posted("/token")).Count);
        }

        /// <summary>
        /// Records each scheduled notification as its kind followed by its message, URL or title;
        /// deleting pending notifications empties the record.
        /// </summary>
        class RecordingNotifications : NotificationServiceBase
        {
            public readonly List<string> Scheduled = new List<string>();
            public override void ScheduleTextNotification(int id, string title, string message, DateTime? at = null) => Scheduled.Add("text " + message);
            public override void ScheduleUrlNotification(int id, string title, string message, string url, DateTime? at = null) => Scheduled.Add("url " + url);
            public override void ScheduleSurveyNotification(int id, string title, string message, DateTime? at = null) => Scheduled.Add("survey " + title);
            public override void SchedulePrizeNotification() => Scheduled.Add("prize");
            public override void DeleteAllPendingNotifications() => Scheduled.Clear();
        }
    }
}
