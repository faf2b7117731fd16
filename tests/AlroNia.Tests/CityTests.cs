/*
 * Drives city mode through the text host: each test starts the app, enters the city guide and
 * checks the rendered screen, the stored Settings and the stubbed platform services, which record
 * dialled numbers, e-mail drafts, map requests and opened URIs. City, Showing and InOrder wrap the
 * steps most tests share: entering with the survey reminder answered, waiting for text that
 * appears later, and checking the order of lines. Connection failures are produced through
 * Refused. Flurl's BeforeCall hook records request paths to show that a refresh reached the
 * server. The survey tests match or count the form posts stored by the server fixture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlroNia.Core.Helpers;
using AlroNia.Core.Managers;
using AlroNia.Core.ViewModels;
using AlroNia.Core.Web;
using AlroNia.Forms.Pages;
using AlroNia.Forms.ValueConverters;
using ExternalMaps.Plugin;
using Flurl.Http;
using Geolocator.Plugin;
using Stubs;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Email;
using Xunit;
using SortOptions = AlroNia.Core.Constants.SortAndFilter.Site.SortOptions;

namespace AlroNia.Tests
{
    /// <summary>City mode (JOBS 2-10) on data/app: Boekhandel De Kade (Winkels, offer), Café Stratum (Horeca), Atelier Noord (Winkels, no coordinates).</summary>
    public class CityTests : AppTests
    {
        /// <summary>
        /// Hands the shared server fixture to AppTests, which provides Start, Tap, Until, Refused
        /// and Host.
        /// </summary>
        public CityTests(AppServerFixture server) : base(server)
        {
        }

        /// <summary>Welcome, city; the survey reminder (Dev: at once) answered.</summary>
        static string City(string reminder = "Cancel")
        {
            Start();
            Tap("Naar de stadsgids");
            // The reminder alert comes up at once on entering the city, so answering it returns
            // the next screen: the sites list with "Cancel", or the survey page with "Ok".
            return Tap(reminder);
        }

        /// <summary>The screen once it shows text (the map draws its pins only when the sites have loaded).</summary>
        static string Showing(string text)
        {
            // Until polls until the text is on screen, so callers can read pins or lines that a
            // background load adds later.
            Until(() => Host.Screen.Contains(text));
            return Host.Screen;
        }

        static void InOrder(string screen, params string[] texts)
        {
            // Any text that is not found gets -1 and fails the check, as does any pair out of
            // order: indexes 10, 40, 25 sort to 10, 25, 40, which differs from the list. The
            // screen is passed as the failure message.
            var at = texts.Select(t => screen.IndexOf(t)).ToList();
            Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), screen);
        }

        [Fact]
        public void SitesList_SyncsEverySiteWithSubtitleAndDistance_RefreshSyncsAgain()
        {
            var list = City();
            // Sites nearer than 1 km show whole metres and farther ones show kilometres. Atelier
            // Noord has no coordinates, so its line ends at the subtitle.
            InOrder(list, "- Boekhandel De Kade | Boeken en kaarten | 678 m", "- Café Stratum | Eetcafé met terras | 1.48 km", "- Atelier Noord | Keramiek");

            // A sync that fails (no connection) still lets the next refresh run.
            var sites = (SitesViewModel)((Xamarin.Forms.NavigationPage)((Xamarin.Forms.TabbedPage)Xamarin.Forms.Application.Current.MainPage).Children[0]).RootPage.BindingContext;
            // Record.ExceptionAsync captures what SyncSites throws, and .Result blocks until the
            // task ends, so a non-null result means the sync failed.
            Assert.NotNull(Refused(() => Record.ExceptionAsync(sites.SyncSites).Result));
            Assert.False(sites.IsBusy);
            // The loop answers every "Geen verbinding" alert still showing, so none blocks the
            // refresh below.
            while (Host.Screen.Contains("[alert] Geen verbinding"))
                Host.Answer("OK");

            var calls = new List<string>();
            // The lock guards the list, because requests can be made from threads other than the
            // test's.
            FlurlHttp.GlobalSettings.BeforeCall = call => { lock (calls) calls.Add(call.Request.RequestUri.AbsolutePath); };
            Host.Refresh();
            // The hook is global, so it is cleared here and later requests are no longer recorded
            // into this list.
            FlurlHttp.GlobalSettings.BeforeCall = null;
            Assert.Contains("/admin/api/v1/applications/YOUR_DEV_ADMIN_APPLICATION_ID/smartspaces", calls);
            Assert.Contains("- Café Stratum", Host.Screen);
        }

        [Fact]
        public void Search_PartOfANameOrAnAddress_AnEmptySearchRestoresTheList()
        {
            City();
            // "kade" is matched without regard to case: it finds "De Kade" in one name and
            // "Noordkade" in Atelier Noord's address.
            Host.Type("kade");
            var found = Host.Screen;
            Assert.Contains("Boekhandel De Kade", found);
            Assert.Contains("Atelier Noord", found); // Noordkade 3
            Assert.DoesNotContain("Café Stratum", found);

            // Clearing the search text brings back the sites it had hidden.
            Host.Type("");
            Assert.Contains("Café Stratum", Host.Screen);
        }

        [Fact]
        public void SortAndFilter_AlphabetThenACategory_TheChoiceIsStored()
        {
            City();
            Tap("filterButtonIcon.png");
            Tap("Sorteer op alfabet");
            // "Sorteer op alfabet" puts names in A to Z order, which is a different order from the
            // distance order in the first test.
            InOrder(Tap("doneButtonIcon.png"), "Atelier Noord", "Boekhandel De Kade", "Café Stratum");

            Tap("filterButtonIcon.png");
            Tap("Winkels");
            var shops = Tap("doneButtonIcon.png");
            InOrder(shops, "Atelier Noord", "Boekhandel De Kade");
            Assert.DoesNotContain("Café Stratum", shops);
            // The tuple comparison checks both stored choices in one assertion: the category
            // filter and the sort option.
            Assert.Equal(("Winkels", SortOptions.Alfabet), (Settings.SelectedCategoryFilter, Settings.SelectedSiteSortOption));
        }

        [Fact]
        public void Distance_FollowsTheHostsPosition()
        {
            Assert.Contains("Café Stratum | Eetcafé met terras | 1.48 km", City());

            // This position is at Café Stratum, as the 0 m on the next screen shows, so De Kade is
            // now the farther site.
            CrossGeolocator.Current.CurrentPosition = new Geolocator.Plugin.Abstractions.Position { Latitude = 51.4301, Longitude = 5.4822 };
            // The refresh recomputes every distance from the new position.
            Host.Refresh();
            InOrder(Host.Screen, "Café Stratum | Eetcafé met terras | 0 m", "Boekhandel De Kade | Boeken en kaarten | 1.54 km");

            // Started with location off; the first position comes while a filter hides sites: they get their distance too.
            CrossGeolocator.Current.IsGeolocationEnabled = false;
            Start();
            // With location off, Start shows an alert that is answered before the city is entered.
            Host.Answer("OK");
            Tap("Naar de stadsgids");
            Tap("filterButtonIcon.png");
            Tap("Horeca");
            Tap("doneButtonIcon.png");
            // Location is switched on while the Horeca filter leaves only Café Stratum visible.
            CrossGeolocator.Current.IsGeolocationEnabled = true;
            Tap("Café Stratum");
            Host.Back();
            Tap("filterButtonIcon.png");
            Tap("Alle locaties");
            // The sites the filter hid get their distances too, both for Café Stratum's 0 m and
            // for De Kade's 1.54 km.
            InOrder(Tap("doneButtonIcon.png"), "Café Stratum | Eetcafé met terras | 0 m", "Boekhandel De Kade | Boeken en kaarten | 1.54 km");
        }

        [Fact]
        public void DistanceConverter_MetresBelowOneKilometre_KilometresWithTwoDecimals()
        {
            var converter = new DistanceToCurrentLocationConverter();
            // The input is in kilometres. 0.4567 gives 456.7 m, shown as "457 m". 0.9996 gives
            // 999.6 m, which is still below one kilometre and so rounds to "1000 m" rather than "1
            // km". 1 shows without decimals, and 1.23456 is cut to two decimals as "1.23 km".
            Assert.Equal(new[] { "457 m", "1000 m", "1 km", "1.23 km" },
                new[] { 0.4567, 0.9996, 1, 1.23456 }.Select(d => converter.Convert(d, typeof(string), null, CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void Map_APinPerSiteWithCoordinates_TheFilterApplies_APinOpensItsSite()
        {
            City();
            Tap("showMapButtonIcon.png");
            // Showing waits here because the pins are drawn only after the sites have loaded.
            var map = Showing("pin: ");
            Assert.Contains("pin: Boekhandel De Kade (Kade 1)", map);
            Assert.Contains("pin: Café Stratum (Stratumsedijk 10)", map);
            // Atelier Noord has no coordinates, so it gets no pin.
            Assert.DoesNotContain("Atelier Noord", map);

            Tap("filterButtonIcon.png");
            Tap("Horeca");
            // The category filter applies to the map's pins as it does to the list.
            Assert.DoesNotContain("Boekhandel De Kade", Tap("doneButtonIcon.png"));
            // Tapping a pin opens that site's detail page, whose description is checked.
            Assert.Contains("Lunch en diner.", Tap("Café Stratum"));
        }

        [Fact]
        public void SiteDetail_SummaryContactRowsOffersTabAndImageBrowser()
        {
            City();
            Assert.Contains("Boekhandel aan de kade met een leeshoek.", Tap("Boekhandel De Kade"));
            Tap("sitesContactDetailUnselectedButtonImage.png");
            Tap("040-1234567");
            // "Bel" confirms the call, and the phone stub records the number.
            Host.Answer("Bel");
            Assert.Equal("040-1234567", AndroidPhoneService.Dialled.Last());
            Tap("info@dekade.example");
            Assert.Equal("info@dekade.example", EmailService.Drafts.Last().To);
            Tap("Kade 1, 5611 AA, Eindhoven");
            Host.Answer("Bekijk route");
            // The route request is a geo URI carrying the site's coordinates, with its URL-escaped
            // name as the label.
            Assert.Equal("geo:51.4416,5.4697?q=51.4416,5.4697(Boekhandel%20De%20Kade)", CrossExternalMaps.Current.Requests.Last());
            // A website link opens in the app's own web view, shown as "web:".
            Assert.Contains("web: http://localhost:5080/dekade", Tap("http://localhost:5080/dekade"));
            Host.Back();

            Tap("sitesOffersDetailUnselectedButtonImage.png");
            // The offers tab lists offers under the site's name, and tapping it opens the offer's
            // detail.
            Assert.Contains("== 10% korting op kaarten ==", Tap("Boekhandel De Kade"));
            Host.Back();

            Tap("http://localhost:5080/images/dot.png");
            // The image browser is pushed modally inside a NavigationPage, so it is read from the
            // top of the modal stack.
            var browser = (ImageBrowserPage)((Xamarin.Forms.NavigationPage)Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.Last()).CurrentPage;
            // The browser has one page per site resource, in the order given.
            Assert.Equal(new[] { "site101_image_1", "site101_overview" }, browser.Children.Select(p => ((Core.Data.Resource)p.BindingContext).Id));
            Tap("cancelButtonIcon.png");
            // Cancel closes the browser and leaves no modal page open.
            Assert.Empty(Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack);
        }

        [Fact]
        public void SiteDetail_WithoutDescriptionPhoneOrOffer_ShowsTheFallbacks()
        {
            City();
            Assert.Contains("Geen informatie beschikbaar", Tap("Atelier Noord"));
            var contact = Tap("sitesContactDetailUnselectedButtonImage.png");
            // Only contact rows starting with "- " are compared, with trailing spaces trimmed.
            // With no phone number, only the e-mail and address rows remain.
            Assert.Equal(new[] { "- atelier@noord.example", "- Noordkade 3, 5612 AB, Eindhoven" }, contact.Split('\n').Select(l => l.TrimEnd()).Where(l => l.StartsWith("- ")));
            Assert.Contains("Er zijn geen aandiedingen", Tap("sitesOffersDetailUnselectedButtonImage.png"));
        }

        [Fact]
        public void Offers_ListedAfterTheFirstSync_ReloadedAfterARefresh_AnOfferOpensItsDetail()
        {
            City();
            // The Aanbiedingen tab already lists De Kade's offer after the first sync, with no
            // refresh needed.
            Assert.Contains("- Boekhandel De Kade", Tap("Aanbiedingen"));
            Tap("Locaties");
            Host.Refresh();
            // After a refresh from the Locaties tab, the offers are reloaded and still listed.
            Assert.Contains("- Boekhandel De Kade", Tap("Aanbiedingen"));
            var detail = Tap("Boekhandel De Kade");
            Assert.Contains("== 10% korting op kaarten ==", detail);
            Assert.Contains("Op vertoon van de app.", detail);
        }

        [Fact]
        public async Task Offers_ReloadAfterASyncFromTheMap()
        {
            // No UI is involved: the offers view model reads the server fixture's repositories
            // directly.
            var offers = new OffersViewModel(Server.Repositories);
            // The sync goes through the map's view model rather than the list's.
            await new SitesMapViewModel(new SitesManager(new OAuth2WebClient(), Server.Repositories)).SyncSites();
            // The offers reload happens in the background, so this polls for up to 100 × 50 ms = 5
            // s until one appears.
            for (var i = 0; i < 100 && offers.OfferViewModels.Count == 0; i++)
                Thread.Sleep(50);
            Assert.Equal("Boekhandel De Kade", Assert.Single(offers.OfferViewModels).Offer.Site.Name);
        }

        [Fact]
        public void Settings_FestivalCellSwitchesMode_NotificationsStored_RateFeedbackPoweredBy()
        {
            City();
            Tap("Instellingen");
            // The Dutch Technology Week cell switches to festival mode and shows the persona
            // picker.
            Assert.Contains("Wie ben jij?", Tap("Dutch Technology Week"));
            Assert.True(Settings.CALLELORModeSelected);
            Tap("EVERYONE");
            Host.Menu();
            // The menu's bottom row returns to city mode.
            Tap("This is Ralrilio");
            // The festival programme behind stops listening for a culture change, as when the app's process ends.
            var programme = ((Forms.App)Xamarin.Forms.Application.Current).MasterDetailPage.Detail as Xamarin.Forms.NavigationPage;
            Xamarin.Forms.MessagingCenter.Unsubscribe<CallelorSettingsManager>(programme.RootPage.BindingContext, "DidChangeAppCulture");
            Tap("Instellingen");

            // Tapping the switch turns notifications off, which the cell shows as an empty box.
            Assert.Contains("Notificaties aan/uit | [ ] (switch)", Tap("Notificaties aan/uit switch"));
            Assert.False(Settings.IbeaconNotificationsEnabled);
            Tap("Beoordeel app");
            // "Beoordeel app" opens the store page, which is recorded in Host.OpenedUris.
            Assert.Equal("market://details?id=com.taltetra.android.AlroNia", Host.OpenedUris.Last().OriginalString);
            Tap("Feedback");
            // Feedback opens an e-mail draft. The subject and the recipient are compared together.
            Assert.Equal(("Feedback over This is Ralrilio app", "support@vendor.example"), (EmailService.Drafts.Last().Subject, EmailService.Drafts.Last().To));
            Assert.Contains("web: http://www.vendor.example", Tap("Powered by"));
        }

        [Fact]
        public void Survey_TheReminderOnceOnEnteringTheCity_OkOpensTheSurvey_DonePostsTheScore()
        {
            // Answering "Ok" to the reminder opens the survey page, where a score is chosen.
            Assert.Contains("Kies cijfer", City("Ok"));
            Host.Pick("8");
            // Without a connection the score is not sent: the page stays open to send it again.
            Assert.Contains("[alert] Geen verbinding", Refused(() => Tap("doneButtonIcon.png")));
            Host.Answer("OK");
            // The second Done, made with the connection back, sends the score and closes the
            // survey page onto the Locaties tab.
            Assert.Contains("tabs: *Locaties*", Tap("doneButtonIcon.png"));
            // The server fixture stores each post's fields, and the score 8 is looked for under
            // this entry field.
            Assert.Contains(Server.Posted("/YOUR_DEV_SURVEY_FORM_ID/formResponse").Result, p => (string)p["entry.1056605083"] == "8");

            Start();
            // The reminder shows only once: entering the city a second time shows no alert.
            Assert.DoesNotContain("[alert]", Tap("Naar de stadsgids"));
        }

        [Fact]
        public void Survey_DoneWithoutAScore_AsksForOne_PostsNothing()
        {
            // The fixture keeps posts from earlier tests, so the count taken beforehand is the
            // baseline.
            var posted = Server.Posted("/YOUR_DEV_SURVEY_FORM_ID/formResponse").Result.Count;
            City();
            Tap("Instellingen");
            Tap("Survey");
            var asked = Tap("doneButtonIcon.png");
            Assert.Contains("[alert]", asked);
            Assert.Contains("Kies cijfer", asked);
            // The alert is answered with the app's own Done text from AppResources.
            Host.Answer(Core.AppResources.GeneralDoneAction);
            // An unchanged count shows that Done without a score posted nothing.
            Assert.Equal(posted, Server.Posted("/YOUR_DEV_SURVEY_FORM_ID/formResponse").Result.Count);
        }
    }
}
