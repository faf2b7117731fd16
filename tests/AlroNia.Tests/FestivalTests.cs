/*
 * Drives festival mode through the text host: programme sync, day, persona and activity filters,
 * maps, calendar reminders, beacon-driven notifications, settings and the event survey. The
 * constructor installs a Flurl hook that records "METHOD path?query" for every request, and Calls
 * counts the recorded requests containing a given text. Dispose clears that hook, makes the
 * stubbed beacon host lose Podium C's beacon and ends the app, so no test starts inside that
 * region. EnterPodiumC fakes a beacon sighting and waits for the alarms it schedules.
 * StoredEventId and CalendarRows read the app's SQLite table and the Android calendar provider to
 * check reminders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Activity = AlroNia.Core.Data.Activity;
using AlroNia.Core.Helpers;
using AlroNia.Core.Repositories;
using AlroNia.Core.ViewModels;
using AltBeaconOrg.BoundBeacon;
using Android.App;
using Android.Content;
using Android.Provider;
using ExternalMaps.Plugin;
using Flurl.Http;
using Stubs;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Email;
using Xunit;

namespace AlroNia.Tests
{
    /// <summary>Festival mode (JOBS 11-21) on data/app: four activities, three smart spaces (Podium C = major 12).</summary>
    public class FestivalTests : AppTests, IDisposable
    {
        /// <summary>
        /// The beacon UUID that, with major 12 and minor 1, is seen and lost as Podium C.
        /// </summary>
        const string Uuid = "b9407f30-f5f8-466e-aff9-25556b57fe6d";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test counts only its own requests.
        /// </summary>
        readonly List<string> _calls = new List<string>();

        public FestivalTests(AppServerFixture server) : base(server)
        {
            // The lock guards the list, because requests can be made from threads other than the
            // test's.
            FlurlHttp.GlobalSettings.BeforeCall = call => { lock (_calls) _calls.Add(call.Request.Method + " " + call.Request.RequestUri.PathAndQuery); };
        }

        public void Dispose()
        {
            FlurlHttp.GlobalSettings.BeforeCall = null;
            // Losing the beacon here means the next test does not start with Podium C already
            // entered.
            BeaconManager.Host.Lose(Uuid, 12, 1);
            End();
        }

        /// <summary>Welcome, festival, persona "everyone": the programme.</summary>
        static string Programme()
        {
            Start();
            Tap("Naar het programma");
            // The persona picker comes up on the first visit, and choosing EVERYONE returns the
            // programme screen.
            return Tap("EVERYONE");
        }

        int Calls(string what)
        {
            // This is a substring count: "overview.json" matches the requests for every language,
            // while "overview.json?language=nl" matches only the Dutch ones.
            lock (_calls) return _calls.Count(c => c.Contains(what));
        }

        /// <summary>Entering Podium C schedules its entry text, additional text and survey notifications (next to the prize one).</summary>
        static void EnterPodiumC()
        {
            BeaconManager.Host.See(Uuid, 12, 1);
            // Entering the region schedules four alarms in all: the entry text, the additional
            // text, the survey and the prize.
            Until(() => AlarmManager.Host.Pending.Count == 4);
        }

        static string StoredEventId(int activityId)
        {
            var sqlite = Xamarin.Forms.DependencyService.Get<ISqlite>();
            // The calendar event id is stored on the activity's row. .Result blocks until the
            // query returns.
            return sqlite.GetConnection().Table<Activity>().Where(a => a.Id == activityId).FirstOrDefaultAsync().Result.CalenderEventID;
        }

        static int CalendarRows(string eventId)
        {
            // Looks up the event by its id in the calendar provider, giving a count of 1 while the
            // event exists and 0 once it is deleted.
            return Application.Context.ContentResolver.Query(ContentUris.WithAppendedId(CalendarContract.Events.ContentUri, long.Parse(eventId)), null, null, null, null).Count;
        }

        [Fact]
        public void Menu_OpensProgrammeAboutAndSettings_TheBottomRowReturnsToCity()
        {
            Programme();
            Host.Menu();
            Assert.Contains("- Over het festival", Host.Screen);
            Assert.Contains("Northfield Innovation Days zijn een week", Tap("Over het festival"));
            Host.Menu();
            Assert.Contains("== Instellingen ==", Tap("Instellingen"));
            Host.Menu();
            Assert.Contains("Ontwerpgesprekken", Tap("Programma"));
            Host.Menu();
            Assert.Contains("tabs: *Locaties* | Aanbiedingen | Instellingen", Tap("This is Ralrilio"));
        }

        [Fact]
        public void Programme_SyncsTheOverviewInTimeOrder_MonitorsARegionPerSmartSpace_RefreshAsksAgain()
        {
            var programme = Programme();
            var titles = new[] { "Ontwerpgesprekken", "Workshop prototypes", "Kinderatelier", "Avondconcert" };
            // Sorting the titles by their position on screen must reproduce the listed order,
            // which is the activities' time order.
            Assert.Equal(titles.OrderBy(t => programme.IndexOf(t)), titles);
            Assert.Contains("- Ontwerpgesprekken | Hal A | 14:30 - 15:30", programme);
            var regions = BeaconManager.GetInstanceForApplication(Application.Context).MonitoredRegions;
            // One region is monitored per smart space, identified by the space ids 1 to 3.
            Assert.Equal(new[] { "1", "2", "3" }, regions.Select(r => r.UniqueId).OrderBy(id => id));

            Host.Refresh();
            // Each sync starts with a HEAD request for the overview, so the first load and the
            // refresh make two.
            Assert.Equal(2, Calls("HEAD /events/api/head/overview"));
        }

        [Fact]
        public void Overview_DownloadedOnlyWhenItsLastModifiedChanged()
        {
            Programme();
            Assert.Equal(1, Calls("overview.json?language=nl"));
            Host.Refresh();
            // The Last-Modified value is unchanged, so the refresh makes the HEAD request only and
            // downloads nothing.
            Assert.Equal(1, Calls("overview.json"));

            // Touching the data file changes the Last-Modified value the server reports, so the
            // next refresh downloads again.
            File.SetLastWriteTimeUtc(Path.Combine(Server.DataDir, "events", "overview.nl.json"), DateTime.UtcNow);
            Host.Refresh();
            Assert.Equal(2, Calls("overview.json?language=nl"));
            Assert.Contains("Avondconcert", Host.Screen);
        }

        [Fact]
        public void DayFilter_ADayLeavesItsActivities_TappingItAgainClearsTheFilter()
        {
            Programme();
            // A day button leaves only that day's activities, so Wednesday's Avondconcert is
            // hidden.
            var monday = Tap("MA 1/6");
            Assert.Contains("Workshop prototypes", monday);
            Assert.DoesNotContain("Avondconcert", monday);

            var wednesday = Tap("WO 3/6");
            Assert.Contains("Avondconcert", wednesday);
            Assert.DoesNotContain("Workshop prototypes", wednesday);

            // Tapping the day already chosen clears the filter, and every activity returns.
            var all = Tap("WO 3/6");
            Assert.Contains("Workshop prototypes", all);
            Assert.Contains("Avondconcert", all);

            // The day chosen on the list is the map's too: tapping it there clears it.
            Tap("MA 1/6");
            Tap("activityShowMapButtonIcon.png");
            // Monday is still chosen when the map opens, so this tap clears it and the Wednesday
            // pin comes back.
            Tap("MA 1/6");
            Until(() => Host.Screen.Contains("pin: Avondconcert"));
            Assert.Contains("pin: Avondconcert", Host.Screen);
        }

        [Fact]
        public void PersonaPicker_OnlyOnTheFirstAppearance_TheChoiceGroupsTheProgramme()
        {
            Start();
            Assert.Contains("Wie ben jij?", Tap("Naar het programma"));
            // the programme behind loads first (a choice made during that first sync groups nothing: IsBusy)
            Until(() => Calls("overview.json") == 1 && !((ActivitiesViewModel)((Xamarin.Forms.NavigationPage)((Xamarin.Forms.MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail).RootPage.BindingContext).IsBusy);
            var programme = Tap("STUDENT");
            // The chosen persona's activities form the first group, and the rest fall under
            // OVERIGE ACTIVITEITEN.
            Assert.Contains("# STUDENT\n- Workshop prototypes", programme);
            Assert.Contains("# OVERIGE ACTIVITEITEN\n- Ontwerpgesprekken", programme);

            Host.Menu();
            Tap("Instellingen");
            Host.Menu();
            // The grouping persists after leaving the programme for settings and coming back.
            Assert.Contains("# STUDENT", Tap("Programma"));
            // After the first choice, a fresh start no longer shows the picker.
            Assert.DoesNotContain("Wie ben jij?", Start());
        }

        [Fact]
        public void ActivityFilterPage_AudienceRegistrationAndCost_LeaveTheMatchingActivities()
        {
            Programme();
            Assert.Contains("# Aanmelding", Tap("activityFilterButtonIcon.png"));
            Tap("Student");
            Tap("Registration required");
            Tap("Paid");
            // Audience, registration and cost are applied together on OK.
            var filtered = Tap("callelorOkNavigationBarIcon.png");

            // The audience only groups the activities, so Kinderatelier stays listed under the
            // other group.
            Assert.Contains("# STUDENT\n- Workshop prototypes", filtered);
            Assert.Contains("# OVERIGE ACTIVITEITEN\n- Kinderatelier", filtered);
            Assert.DoesNotContain("Ontwerpgesprekken", filtered);
            Assert.DoesNotContain("Avondconcert", filtered);

            // A saved value that no option matches (an earlier version's text) is kept when its group is left alone.
            Settings.SelectedActivityCostFilter = "Gratis en betaald";
            Tap("activityFilterButtonIcon.png");
            // Leaving the cost group untouched keeps the saved value, even though no option
            // matches it.
            Assert.Contains("# STUDENT", Tap("callelorOkNavigationBarIcon.png"));
            Assert.Equal("Gratis en betaald", Settings.SelectedActivityCostFilter);
        }

        [Fact]
        public void ActivityFilters_FetchTheDetailsOnce_TheAudienceOnlyGroups_FreeMeansNoCost()
        {
            Programme();
            Tap("activityFilterButtonIcon.png");
            Tap("Fan");
            Tap("Free");
            var free = Tap("callelorOkNavigationBarIcon.png");
            Assert.Contains("# FAN\n- Avondconcert", free);
            Assert.Contains("# OVERIGE ACTIVITEITEN\n- Ontwerpgesprekken", free);
            Assert.DoesNotContain("Workshop prototypes", free);
            // Filtering fetches each activity's detail. The same count after the second filter
            // shows that those details are fetched only once.
            Assert.Equal(4, Calls("GET /events/api/events/3"));

            Tap("activityFilterButtonIcon.png");
            // "Free and paid" lifts the cost filter, so the paid workshop returns.
            Tap("Free and paid");
            Assert.Contains("Workshop prototypes", Tap("callelorOkNavigationBarIcon.png"));
            Assert.Equal(4, Calls("GET /events/api/events/3"));
        }

        [Fact]
        public void ActivityDetail_ShowsTheSyncedDetail_ContactDirectionsAndGallery()
        {
            Programme();
            var detail = Tap("Ontwerpgesprekken");
            // The header starts with the activity's date in the current culture's long date
            // format, in capitals, followed by the title, place, time, cost and registration.
            Assert.Contains(new DateTime(2015, 6, 1).ToString("D").ToUpper() + " Ontwerpgesprekken Hal A 14:30 - 15:30 Gratis | No registration required", detail);
            Assert.Contains("Over Ontwerpgesprekken.", detail);
            // A picture given no address and then one shows that one.
            var picture = new Forms.Views.WebCacheImage("activityDetailPlaceHolderImage.png") { SourceUri = "" };
            picture.SourceUri = "http://localhost:5080/images/dot.png";
            Assert.Equal(picture.SourceUri, ((Xamarin.Forms.UriImageSource)picture.Image.Source).Uri.OriginalString);

            Tap("activityDetailContactTabImage.png");
            // The contact tab asks for an action each time, and each answer goes to its own stub:
            // e-mail, dialler or web view.
            Host.Answer("E-mail sturen");
            Assert.Equal("info@festival.example", EmailService.Drafts.Last().To);
            Tap("activityDetailContactTabImage.png");
            Host.Answer("Bellen");
            Assert.Equal("040-1112223", AndroidPhoneService.Dialled.Last());
            Tap("activityDetailContactTabImage.png");
            Host.Answer("Website bekijken");
            Assert.Contains("web: http://localhost:5080/pages/359", Host.Screen);
            Host.Back();

            Tap("activityDetailDirectionsTabImage.png");
            Host.Answer("Bekijk route");
            // The route uses the activity location's coordinates, with its URL-escaped address as
            // the label.
            Assert.Equal("geo:51.4416,5.4697?q=51.4416,5.4697(Kade%201)", CrossExternalMaps.Current.Requests.Last());

            // Tapping the description opens it on its own page, which has a cancel button in its
            // toolbar.
            Assert.Contains("== Ontwerpgesprekken ==\ntoolbar: [callelorCancelNavigationBarIcon.png]", Tap("Over Ontwerpgesprekken."));
        }

        [Fact]
        public void CalendarReminder_AddPutsAnEventInTheCalendar_RemovingAfterConfirmingDeletesIt()
        {
            Programme();
            var added = Tap("activityCellAddReminderIcon.png");
            // After adding, the cell shows the remove icon in place of the add icon.
            Assert.Contains("- Ontwerpgesprekken | Hal A | 14:30 - 15:30 | [image activityCellRemoveReminderIcon.png]", added);
            var eventId = StoredEventId(359);
            // The calendar event id is saved on activity 359, and exactly one calendar row exists
            // for it.
            Assert.Equal(1, CalendarRows(eventId));

            Assert.Contains("Wil je deze activiteit uit je agenda verwijderen?", Tap("activityCellRemoveReminderIcon.png"));
            // Removing needs a confirmation. Once confirmed, the row is deleted and the cell shows
            // the add icon again.
            var removed = Tap("Verwijderen");
            Assert.Contains("- Ontwerpgesprekken | Hal A | 14:30 - 15:30 | [image activityCellAddReminderIcon.png]", removed);
            Assert.Equal(0, CalendarRows(eventId));
        }

        [Fact]
        public void CalendarReminder_SurvivesTheDetailSync_RemovingAsksFirst_CancelKeepsIt()
        {
            Programme();
            Tap("activityCellAddReminderIcon.png");
            var eventId = StoredEventId(359);
            // Opening the detail syncs the activity again, and the stored event id must survive
            // that sync.
            Tap("Ontwerpgesprekken");

            Assert.Contains("Wil je deze activiteit uit je agenda verwijderen?", Tap("activityDetailReminderTabImage.png"));
            Host.Answer("Annuleren");
            // Cancelling the question keeps both the stored id and the calendar event.
            Assert.Equal(eventId, StoredEventId(359));
            Assert.Equal(1, CalendarRows(eventId));
        }

        [Fact]
        public void ProgrammeMap_APinPerActivityWithCoordinates_TheDayFilterApplies_APinOpensTheDetail()
        {
            Programme();
            Tap("activityShowMapButtonIcon.png");
            Until(() => Host.Screen.Contains("pin: Avondconcert")); // the map draws its pins after the screen went quiet
            var map = Host.Screen;
            // The pins follow programme order. Kinderatelier has no coordinates, so it gets no
            // pin.
            Assert.Contains("pin: Ontwerpgesprekken\npin: Workshop prototypes\npin: Avondconcert", map);
            Assert.DoesNotContain("pin: Kinderatelier", map);

            // The programme's day filter applies to the map's pins as well.
            var monday = Tap("MA 1/6");
            Assert.Contains("pin: Workshop prototypes", monday);
            Assert.DoesNotContain("pin: Avondconcert", monday);

            // Tapping a pin opens the activity's detail page.
            Assert.Contains("Over Workshop prototypes.", Tap("Workshop prototypes"));
        }

        [Fact]
        public void About_ShowsTheTexts_EmailDraftPhoneAndWebsite()
        {
            Programme();
            Host.Menu();
            Assert.Contains("31 mei - 6 juni 2015 Northfield Innovation Days", Tap("Over het festival"));

            Tap("callelorAboutCALLELOREmailTabImage.png");
            // The e-mail tab opens a draft straight away, while the phone tab asks first.
            Assert.Equal("info@innovationdays.example", EmailService.Drafts.Last().To);
            Tap("callelorAboutCALLELORPhoneTabImage.png");
            Host.Answer("Bellen");
            Assert.Equal("06 123 45 678", AndroidPhoneService.Dialled.Last());
            Assert.Contains("web: http://www.innovationdays.example", Tap("callelorAboutCALLELORWebsiteTabImage.png"));
        }

        [Fact]
        public void FestivalSettings_NotificationsSwitchDeletesAndReschedules_RateFeedbackAndPartners()
        {
            Programme();
            EnterPodiumC();
            Host.Menu();
            Tap("Instellingen");
            Assert.Equal(4, AlarmManager.Host.Pending.Count); // entry text, additional text, survey, prize

            // Turning the switch off removes every pending alarm.
            Assert.Contains("Meldingen in de buurt | [ ] (switch)", Tap("Meldingen in de buurt switch"));
            Assert.Empty(AlarmManager.Host.Pending);
            Tap("Meldingen in de buurt switch");
            // Turning it back on reschedules three alarms. The entry text is not among them.
            Assert.Equal(3, AlarmManager.Host.Pending.Count); // additional text, survey, prize

            Tap("Beoordeel de app");
            Assert.Equal("market://details?id=com.taltetra.android.AlroNia", Host.OpenedUris.Last().OriginalString);
            Tap("Feedback geven");
            Assert.Equal("support@feedback.example", EmailService.Drafts.Last().To);
            foreach (var partner in new[] { "CALLELOR", "Taltetra", "E365" })
            {
                // Each partner logo opens that partner's site in the web view, and Back returns to
                // settings before the next logo.
                Assert.Contains("web: http://", Tap("callelorSettings" + partner + "Logo.png"));
                Host.Back();
            }
        }

        [Fact]
        public void LanguageSwitch_ChangesTheTexts_TheProgrammeResyncsInEnglish_AndBackInDutch()
        {
            Programme();
            GC.Collect(); // earlier tests' apps stop listening for the culture change
            GC.WaitForPendingFinalizers();
            Host.Menu();
            Tap("Instellingen");
            Tap("Taal");
            // Choosing English switches the settings page's own texts at once.
            Host.Answer("English");
            Assert.Contains("== Settings ==", Host.Screen);
            Host.Menu();
            Tap("Programme");
            Assert.Contains("Design talks", Tap("EVERYONE"));
            // The switch leads to one download of the English overview.
            Assert.Equal(1, Calls("overview.json?language=en"));

            Host.Menu();
            Tap("Settings");
            Tap("Language");
            Host.Answer("Nederlands");
            Host.Menu();
            Tap("Programma");
            Assert.Contains("Ontwerpgesprekken", Tap("EVERYONE"));
            // Switching back downloads the Dutch overview again: once at the start and once now,
            // for a total of two.
            Assert.Equal(2, Calls("overview.json?language=nl"));
        }

        [Fact]
        public void FestivalSurvey_TheSurveyNotificationOpensTheSpacesQuestion_OkPostsTheScoreWithTheSpaceId()
        {
            Programme();
            EnterPodiumC();
            // Firing every pending alarm posts its notification through the stub.
            AlarmManager.Host.FireAll();
            var posted = NotificationManager.Host.Posted;
            // The survey notification is found by its text and opened by its position in Posted
            // plus one.
            NotificationManager.Host.Open(posted.IndexOf(posted.Single(n => n.Text.StartsWith("Hoe vond je"))) + 1);
            Host.WaitIdle();
            // Opening the notification shows a dialog first, and OK leads on to the space's
            // question.
            Host.Answer("OK");
            Assert.Contains("Welk cijfer geef je Avondconcert?", Host.Screen);
            Assert.Contains("Je was bij Avondconcert.", Host.Screen);

            // OK without a score shows an alert, and Klaar dismisses it.
            Assert.Contains("Kies eerst een score", Tap("callelorOkNavigationBarIcon.png"));
            Host.Answer("Klaar");
            Host.Pick("8");
            Assert.Contains("[alert] Geen verbinding", Refused(() => Tap("callelorOkNavigationBarIcon.png")));
            Host.Answer("OK");
            Tap("callelorOkNavigationBarIcon.png");
            // Exactly one post carries space id 3, and that post must also hold the score 8.
            var form = Assert.Single(Server.Posted("YOUR_DEV_EVENT_SURVEY_FORM_ID/formResponse").Result, p => (string)p["entry.535060547"] == "3");
            Assert.Equal("8", (string)form["entry.1056605083"]);
        }
    }
}
