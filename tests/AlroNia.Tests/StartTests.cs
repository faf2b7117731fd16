/*
 * Drives the app through its screens on an app server fixture, each step returning the current
 * screen as text. The tests check that the welcome screen offers both modes and that the city
 * guide opens on its sites tab. They also check that choosing the programme is kept for the next
 * start, and that a boot broadcast starts the beacon service.
 */
using System.Linq;
using AlroNia.Droid.Services;
using Android.App;
using Android.Content;
using Stubs;
using Xunit;

namespace AlroNia.Tests
{
    public class StartTests : AppTests
    {
        public StartTests(AppServerFixture server) : base(server)
        {
        }

        [Fact]
        public void Start_WelcomeOffersBothModes_CityShowsTheThreeTabsWithTheSites()
        {
            var welcome = Start();
            Assert.Contains("Naar het programma", welcome);

            var city = Tap("Naar de stadsgids");
            Assert.Contains("tabs: *Locaties* | Aanbiedingen | Instellingen", city);
            Assert.Contains("Boekhandel De Kade", city);
            // The dialog has to be answered so it does not stay open after the test.
            Host.Answer("Cancel"); // the survey reminder
        }

        [Fact]
        public void Start_FestivalChoiceIsStored_NextStartGoesStraightToTheProgramme()
        {
            Start();
            Tap("Naar het programma");
            // Leaves the app after the choice so the next Start begins again.
            Host.Back();

            var second = Start();
            Assert.DoesNotContain("Naar de stadsgids", second);
            Assert.Contains("Programma", second);
        }

        [Fact]
        public void Boot_ReachesTheStartupReceiver_WhichStartsTheBeaconService()
        {
            Start();

            Application.Context.SendBroadcast(new Intent(Intent.ActionBootCompleted));
            // Lets the broadcast reach the receiver, and the service start, before the check.
            Host.WaitIdle();

            Assert.NotNull(Context.RunningService<BeaconServiceAndroid>());
        }
    }
}
