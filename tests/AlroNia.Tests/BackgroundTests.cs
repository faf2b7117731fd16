using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using AlroNia.Core.Configuration;
using AlroNia.Core.Helpers;
using AlroNia.Core.Managers;
using AlroNia.Core.Web;
using AlroNia.Droid;
using AlroNia.Droid.Renderers;
using AlroNia.Droid.Services;
using AltBeaconOrg.BoundBeacon;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Flurl.Http;
using Geolocator.Plugin;
using Stubs;
using Xamarin;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Element = Xamarin.Forms.Element;

namespace AlroNia.Tests
{
    /// <summary>Android and background: beacons, alarms, notifications, boot, resume, errors, the renderers.</summary>
    public class BackgroundTests : AppTests, IDisposable
    {
        // The festival spaces' beacons: Hal A (text) and Hal B (url) share a group, Podium C (text, additional text) has its own.
        const string Uuid = "b9407f30-f5f8-466e-aff9-25556b57fe6d";
        /// <summary>
        /// Major numbers of the spaces' beacons; every See and Lose here pairs one of them with
        /// Uuid and minor 1.
        /// </summary>
        const int HalA = 10, HalB = 11, PodiumC = 12;
        /// <summary>
        /// Notification texts that several tests compare against: the survey for Hal A's group, and
        /// the prize.
        /// </summary>
        const string SurveyA = "Hoe vond je Ontwerpgesprekken? Geef je mening in een korte enquête.";
        const string Prize = "Bedankt voor je bezoek aan de Northfield Innovation Days! Doe mee en maak kans op een mooie prijs.";

        public BackgroundTests(AppServerFixture server) : base(server)
        {
            // Clears any beacon state an earlier test left, because the manager outlives each app
            // instance.
            Forget();
        }

        public void Dispose()
        {
            // Clears it again so that regions, the notifier and seen beacons do not carry over
            // into the next test class.
            Forget();
        }

        /// <summary>The beacon manager is the process's: no region monitored, nobody told, no beacon in sight, Bluetooth on.</summary>
        static void Forget()
        {
            var beacons = BeaconManager.GetInstanceForApplication(Application.Context);
            // A null notifier keeps an earlier app instance from being told about region events.
            beacons.SetMonitorNotifier(null);
            foreach (var region in beacons.MonitoredRegions)
                beacons.StopMonitoringBeaconsInRegion(region);
            // Losing each major leaves no beacon in sight, so the next See is a new entry.
            foreach (var major in new[] { HalA, HalB, PodiumC })
                BeaconManager.Host.Lose(Uuid, major, 1);
            // Resume_LocationOrBluetoothOff_AlertsOnce turns Bluetooth off, and later tests need
            // it on.
            BeaconManager.Host.IsBluetoothOn = true;
        }

        [Fact]
        public void BeaconEnter_SchedulesTextSurveyAndPostsEntry_ExitPostsTheEntrysKey()
        {
            Festival();

            // Entering Hal A posts an Entry for smart space 1 and schedules three alarms: the
            // group's survey, Hal A's text and the prize, in the order they are posted.
            var entry = Beacon(true, HalA);
            Assert.Equal("Entry", (string)entry["EventType"]);
            Assert.Equal(1, (int)entry["SmartSpaceId"]);
            Assert.Equal(new[] { SurveyA, "Welkom in Hal A.", Prize }, Alarms());

            var exit = Beacon(false, HalA);
            Assert.Equal("Exit", (string)exit["EventType"]);
            // The exit reuses the entry's EventKey instead of getting a key of its own.
            Assert.Equal((string)entry["EventKey"], (string)exit["EventKey"]);
        }

        [Fact]
        public void BeaconEnter_AgainOrAnotherSpaceOfTheGroup_SchedulesNoSecondSurvey()
        {
            Festival();
            Beacon(true, HalA);
            Beacon(false, HalA);
            // Firing now empties Pending and posts the first visit's three notifications.
            AlarmManager.Host.FireAll();

            Beacon(true, HalA);
            // A second entry into the same space schedules nothing.
            Assert.Empty(AlarmManager.Host.Pending);

            // Hal B shares Hal A's group, so only its url notification follows. 1 + 3 is that one
            // plus the three already posted, because Posted keeps every notification.
            Beacon(true, HalB);
            Assert.Equal("Bekijk de plattegrond van Hal B.", Alarms().Last());
            Assert.Equal(1 + 3, NotificationManager.Host.Posted.Count);
        }

        [Fact]
        public void Alarms_PostNotificationsOnlyWhileEnabled()
        {
            Festival();
            Host.Menu();
            Tap("Instellingen");
            Host.Tap("Meldingen in de buurt switch");
            Beacon(true, PodiumC);

            // With the switch off, the three alarms still go off but post no notification.
            Assert.Equal(3, AlarmManager.Host.FireAll());
            Assert.Empty(NotificationManager.Host.Posted);

            Host.Tap("Meldingen in de buurt switch");
            // Switching back on schedules the three alarms again; the wait covers that happening
            // after the tap returns.
            Until(() => AlarmManager.Host.Pending.Count == 3);
            Assert.Equal(new[] { "Het concert begint om 20:30.", "Hoe vond je Avondconcert? Geef je mening in een korte enquête.", Prize }, Alarms());
        }

        [Fact]
        public void Prize_IsScheduledOncePerInstall()
        {
            Start();
            // A second launch of the same install adds no alarm, so only one stays pending.
            Start();

            Assert.Single(AlarmManager.Host.Pending);
        }

        [Fact]
        public void NotificationTap_ShowsTheText_OpensUrlAndSurveyAfterOk()
        {
            Festival();
            Beacon(true, HalA);
            Alarms();

            // The text notification opens an alert titled with the activity, and the alert has no
            // cancel button.
            var text = Open("Welkom in Hal A.");
            Assert.Contains("[alert] Ontwerpgesprekken", text);
            Assert.DoesNotContain("[Annuleren]", text);
            Host.Answer("OK");

            Open(Prize);
            // For the prize, OK opens the prize url in the web view; Back leaves it before the
            // next notification is opened.
            Assert.Contains("web: " + ConfigurationManager.Current.CALLELORPrizeUrl, Tap("OK"));
            Host.Back();

            Open(SurveyA);
            Assert.Contains("== Enquête ==", Tap("OK"));
        }

        [Fact]
        public void Boot_RestartsTheBeaconService_ReschedulesVisitedSpacesOneSurveyPerGroupAndThePrize()
        {
            Festival();
            Beacon(true, HalA);
            Beacon(true, HalB);
            Beacon(true, PodiumC);

            ((PowerManager)Application.Context.GetSystemService(Context.PowerService)).Reboot(null);
            // Hal A and Hal B share a group, so four alarms come back after the reboot: one survey
            // for that group, Podium C's text and survey, and the prize.
            Until(() => AlarmManager.Host.Pending.Count == 4);

            // Boot also brings the beacon service back as a running service.
            Assert.NotNull(Context.RunningService<BeaconServiceAndroid>());
            Assert.Equal(new[] { SurveyA, "Het concert begint om 20:30.", "Hoe vond je Avondconcert? Geef je mening in een korte enquête.", Prize }, Alarms());
        }

        [Fact]
        public void Resume_LocationOrBluetoothOff_AlertsOnce()
        {
            Start();

            // Geolocation stays off for the rest of this test; the next test's constructor sets a
            // new geolocator.
            CrossGeolocator.Current.IsGeolocationEnabled = false;
            Assert.Contains("[alert] Locatievoorzieningen staan uit", Resume());
            Host.Answer("OK");

            BeaconManager.Host.IsBluetoothOn = false;
            Assert.Contains("[alert] Bluetooth staat uit", Resume());
            Host.Answer("OK");

            // Both are still off, yet a third resume shows no alert, because each alert is shown
            // only once.
            Assert.DoesNotContain("[alert]", Resume());
        }

        [Fact]
        public void Restart_ResetsTheFilters_KeepsTheFirstLaunchDate()
        {
            Start();
            var firstLaunch = Settings.ApplicationFirstLaunchDate;
            // A filter chosen in one run should be back at its default after the next launch.
            Settings.SelectedCategoryFilter = "Winkels";

            Start();

            Assert.Equal("Alle locaties", Settings.SelectedCategoryFilter);
            // Checking that the date was set shows it comes from the first launch, not from a
            // default that would match anyway.
            Assert.NotEqual(default(DateTime), firstLaunch);
            Assert.Equal(firstLaunch, Settings.ApplicationFirstLaunchDate);
        }

        [Fact]
        public void Errors_ServerUnreachable_ShowsTheNetworkAlert_TheProgrammeStaysEmpty_InsightsInitialised()
        {
            // Insights keeps static state; clearing it means this test sees only its own
            // initialisation and reports.
            Insights.IsInitialized = false;
            Insights.Reports.Clear();

            // With every connection refused, tapping the programme gives the network alert. After
            // OK, EVERYONE still reaches the programme, which then lists no activity.
            var (alert, screen) = Refused(() => { Start(); var shown = Tap("Naar het programma"); Tap("OK"); return (shown, Tap("EVERYONE")); });

            Assert.Equal(ConfigurationManager.Current.XamarinInsightsApiKey, Insights.ApiKey);
            Assert.Empty(Insights.Reports);
            Assert.Contains("[alert] Geen verbinding", alert);
            Assert.Contains("== Programma ==", screen);
            Assert.DoesNotContain("Ontwerpgesprekken", screen);
        }

        /// <summary>
        /// A refused admin call alerts instead of reporting (the token fetch, the request and the second
        /// token fetch); then the unguarded retry throws to the caller.
        /// </summary>
        [Fact]
        public void Errors_RefusedAdminCall_ShowsTheNetworkAlert_ThenItsRetryThrows()
        {
            Start();
            Insights.Reports.Clear();

            // .Result blocks until Record.ExceptionAsync has caught the exception thrown by the
            // retry.
            var error = Refused(() => Record.ExceptionAsync(() => new OAuth2WebClient().Get(false, "v1")).Result);

            Assert.IsType<FlurlHttpException>(error);
            Assert.Contains("[alert] " + Core.AppResources.NetworkUnavailableAlertTitle, Host.WaitIdle());
            Assert.Empty(Insights.Reports);
        }

        [Fact]
        public void ExceptionHandlers_ConnectFailureShowsTheNetworkAlert_OtherFailuresAreReported()
        {
            Start();
            Insights.Reports.Clear();

            // A connect failure and a failed name lookup both count as no network: each shows an
            // alert and files no report.
            ExceptionHandlers.HandleFlurlHttpException(new FlurlHttpException(new HttpCall(), "", new WebException("", WebExceptionStatus.ConnectFailure)));
            Assert.Contains("[alert] " + Core.AppResources.NetworkUnavailableAlertTitle, Host.WaitIdle());
            ExceptionHandlers.HandleFlurlHttpException(new FlurlHttpException(new HttpCall(), "", new HttpRequestException(HttpRequestError.NameResolutionError)));
            Assert.Empty(Insights.Reports);

            // A timeout, an invalid response and a 500 response are each reported, which makes
            // three reports.
            ExceptionHandlers.HandleFlurlHttpException(new FlurlHttpException(new HttpCall(), "", new WebException("", WebExceptionStatus.Timeout)));
            ExceptionHandlers.HandleFlurlHttpException(new FlurlHttpException(new HttpCall(), "", new HttpRequestException(HttpRequestError.InvalidResponse)));
            ExceptionHandlers.HandleFlurlHttpException(new FlurlHttpException(new HttpCall { Response = new HttpResponseMessage(HttpStatusCode.InternalServerError) }, "", null));
            Assert.Equal(3, Insights.Reports.Count);
        }

        [Fact]
        public void Analytics_TracksTheActivityView_TheCalendarReminder_AndTheOfferView()
        {
            Insights.Tracked.Clear();
            // Marks the survey reminder as already shown before the app starts.
            new SurveyManager(null).HasSurveyReminderBeenShown = true;
            Festival();
            Tap("Ontwerpgesprekken");
            Host.Back();
            Tap("activityCellAddReminderIcon.png");
            Host.Menu();
            Tap("This is Ralrilio");
            Tap("Boekhandel De Kade");
            Tap("sitesOffersDetailUnselectedButtonImage.png");
            Tap("Boekhandel De Kade");

            // Each tracked event has a single property, whose value is the id and name joined by a
            // dash.
            Assert.Equal(new[] { "viewed_activity_detail 359-Ontwerpgesprekken", "added_activity_calendar 359-Ontwerpgesprekken", "viewed_offer_detail 101-Boekhandel De Kade" },
                Insights.Tracked.Select(t => t.Key + " " + t.Value.Values.Single()));
        }

        [Fact]
        public void Look_EveryRendererRunsForTheElementsItIsRegisteredFor()
        {
            new SurveyManager(null).HasSurveyReminderBeenShown = true;
            var seen = new HashSet<Element>();
            // Collects, through OnScreen, every element of the main page and of each modal page
            // above it.
            Action look = () => seen.UnionWith(Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.Prepend(Xamarin.Forms.Application.Current.MainPage).SelectMany(OnScreen));
            Festival();
            look();
            Tap("activityFilterButtonIcon.png");
            look();
            Host.Back();
            Tap("Ontwerpgesprekken");
            look();
            Host.Back();
            Host.Menu();
            Tap("Instellingen");
            look();
            Assert.Equal(0, ((ColorDrawable)Host.Activity.ActionBar.Icon).Color.A); // the festival's navigation bar hides the app icon
            Host.Menu();
            Tap("This is Ralrilio");
            look();
            Tap("Instellingen");
            look();

            // Host.Native maps each seen element to what draws it on Android; elements without one
            // give null and are dropped.
            var natives = seen.Select(Host.Native).Where(n => n != null).ToList();
            // A label renderer is identified by its typeface: the family name, or the asset file
            // when there is no family name. Ordinal ordering keeps the list stable.
            Assert.Equal(new[] { "CallelorBodyFontLabelRenderer Arial", "CallelorMainFontLabelRenderer Verdana", "NittiRalrilioBoldFontLabelRenderer Nitti Ralrilio Bold.otf",
                "NittiRalrilioLightFontLabelRenderer Nitti Ralrilio Light.otf", "RalrilioTypeFontLabelRenderer Ralrilio Type.otf" },
                natives.OfType<LabelRenderer>().Select(r => r.GetType().Name + " " + (r.Control.Typeface.FamilyName ?? r.Control.Typeface.Asset)).Distinct().OrderBy(n => n, StringComparer.Ordinal));
            // A switch's colour is taken from the first state of its thumb drawable.
            Assert.Equal(new[] { "CallelorSwitchRenderer #FFE90078", "TieSwitchRenderer #FFE0282F" },
                natives.OfType<SwitchRenderer>().Select(r => r.GetType().Name + " " + ((ColorDrawable)((StateListDrawable)r.Control.ThumbDrawable).States[0].Value).Color).Distinct().OrderBy(n => n));
            var menu = natives.OfType<CallelorMenuTableViewRenderer>().Single().Control;
            Assert.Equal("0 #FFFFFFFF", menu.DividerHeight + " " + ((ColorDrawable)menu.Divider).Color);
            // Among the button renderers only the image button's appears, and its background is
            // fully transparent.
            Assert.Equal(new[] { "ImageButtonAndroidRenderer #00000000" }, natives.OfType<ButtonRenderer>().Select(r => r.GetType().Name + " " + ((ColorDrawable)r.Control.Background).Color).Distinct());
            Assert.All(seen.OfType<Forms.Views.ActivityFilterViewCell>().Select(Host.Native), cell => Assert.Equal(Android.Graphics.Color.Transparent, ((ColorDrawable)((Android.Views.View)cell).Background).Color));
            // Without this check, Assert.All above would also pass if no filter cell had been
            // seen.
            Assert.NotEmpty(seen.OfType<Forms.Views.ActivityFilterViewCell>());
            var bar = Host.Activity.ActionBar;
            Assert.Equal(Resource.Drawable.transparant_layer, bar.Icon.ResourceId);
            // Each tab icon is a state list with the active drawable first, so six ids stand for
            // three tabs.
            Assert.Equal(new[] { Resource.Drawable.tabbar_middle_until_now_active, Resource.Drawable.tabbar_middle_until_now, Resource.Drawable.tabbar_messages_active, Resource.Drawable.tabbar_messages,
                Resource.Drawable.tabbar_my_accounts_active, Resource.Drawable.tabbar_my_accounts },
                Enumerable.Range(0, bar.TabCount).SelectMany(i => ((StateListDrawable)bar.GetTabAt(i).Icon).States.Select(s => s.Value.ResourceId)));
            // The menu's spacing cell, an ImageCell (so a TextCell) without text, is hidden.
            var spacing = (Android.Views.ViewGroup)Host.Native(seen.OfType<Xamarin.Forms.TextCell>().Single());
            Assert.Equal("Gone 0", spacing.Visibility + " " + spacing.ChildCount);
            // The list gives that view back for a cell with text: the cell gets a view of its own.
            var renderer = (CellRenderer)Activator.CreateInstance(Host.Renderers[typeof(Xamarin.Forms.TextCell)]);
            // spacing is passed in as the view to reuse.
            var shown = (Android.Views.ViewGroup)renderer.GetCell(new Xamarin.Forms.TextCell { Text = "Programma" }, spacing, null, Host.Activity);
            Assert.Equal("Visible 2", shown.Visibility + " " + shown.ChildCount);
        }

        /// <summary>
        /// Launches the app, leaves the start screen for the programme and picks the EVERYONE
        /// audience.
        /// </summary>
        static void Festival()
        {
            Start();
            Tap("Naar het programma");
            Tap("EVERYONE");
        }

        /// <summary>Bluetooth sees or loses a space's beacon; returns the event the app posts for it.</summary>
        JsonNode Beacon(bool enter, int major)
        {
            // Counting first lets the wait tell this beacon's post apart from earlier ones; if
            // Host.IdleTimeout passes with no new post, Last returns the previous event.
            var before = Server.Posted("/events").Result.Count;
            if (enter)
                BeaconManager.Host.See(Uuid, major, 1);
            else
                BeaconManager.Host.Lose(Uuid, major, 1);
            Until(() => Server.Posted("/events").Result.Count > before);
            return Server.Posted("/events").Result.Last();
        }

        /// <summary>Every pending alarm goes off; the texts of the notifications then posted.</summary>
        static List<string> Alarms()
        {
            // FireAll returns how many alarms went off; Posted also keeps earlier notifications,
            // so the list grows from call to call.
            AlarmManager.Host.FireAll();
            return NotificationManager.Host.Posted.Select(n => n.Text).ToList();
        }

        static string Open(string text)
        {
            // Picks the notification by its index in Posted plus one; a text that was never posted
            // gives -1 + 1 = 0.
            NotificationManager.Host.Open(NotificationManager.Host.Posted.ToList().FindIndex(n => n.Text == text) + 1);
            return Host.WaitIdle();
        }

        static string Resume()
        {
            // Resuming runs the app's resume checks; WaitIdle returns the screen once any alert
            // they raise is shown.
            Host.Activity.Resume();
            return Host.WaitIdle();
        }

        /// <summary>An element on screen and everything in it: pages, views, list and table rows.</summary>
        static IEnumerable<Element> OnScreen(Element element)
        {
            // A ListView's rows are its templated cells; when grouping is on, each group gives its
            // header before its cells.
            var list = element as Xamarin.Forms.ListView;
            var rows = (Xamarin.Forms.ITemplatedItemsList<Xamarin.Forms.Cell>)list?.TemplatedItems;
            IEnumerable<Element> children = list == null ? ((Xamarin.Forms.IElementController)element).LogicalChildren
                : list.IsGroupingEnabled ? Enumerable.Range(0, rows.Count).SelectMany(g => rows.GetGroup(g).Prepend(rows.GetGroup(g).HeaderContent))
                : rows;
            // A TableView contributes its sections' cells and a TabbedPage only its current page,
            // so other tabs are skipped.
            children = element is Xamarin.Forms.TableView table ? table.Root.SelectMany(section => section)
                : element is Xamarin.Forms.TabbedPage tabs ? new[] { tabs.CurrentPage } : children;
            // Null children are dropped, and each element comes before everything it contains.
            return children.Where(e => e != null).SelectMany(OnScreen).Prepend(element);
        }
    }
}
