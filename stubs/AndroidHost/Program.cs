// Stand-in support (the phone itself; no library of its own): launches the app's launcher activity
// through the Android stand-in, prints each screen and passes on the host's events, one per line
// from standard input until its end. Each event is one stand-in call:
//   tap TEXT | type TEXT | pick TEXT | refresh | answer TEXT | back | menu      touch (Stubs.Host)
//   boot                                   the phone restarts (BOOT_COMPLETED)
//   beacon enter|exit UUID MAJOR MINOR     Bluetooth sees or loses a beacon
//   alarms                                 every pending alarm goes off
//   notifications | open N                 list the posted notifications | tap number N
//   bluetooth on|off | location on|off     switch Bluetooth or location
//   resume                                 the app comes back to the front
//   debug sites|activities                 a developer opens the sites' or activities' debug page
namespace AndroidHost
{
    using System;
    using AlroNia.Core.Managers;
    using AlroNia.Core.Repositories;
    using AlroNia.Core.Web;
    using AlroNia.Forms.Pages;
    using AltBeaconOrg.BoundBeacon;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Geolocator.Plugin;

    public static class Program
    {
        public static void Main()
        {
            // The phone's location fix, at the sample city's station.
            CrossGeolocator.Current.CurrentPosition = new Geolocator.Plugin.Abstractions.Position { Latitude = 51.4433, Longitude = 5.4791 };
            Application.Context.StartActivity(new Intent(Application.Context, typeof(AlroNia.Droid.MainActivity)) { Action = "android.intent.action.MAIN" });
            Stubs.Host.WaitIdle();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 2);
                if (parts[0].Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line.Trim());
                try
                {
                    Handle(parts[0], parts.Length > 1 ? parts[1] : "");
                }
                catch (Exception e)
                {
                    Console.WriteLine("(" + e.Message + ")");
                }
                Stubs.Host.WaitIdle();
            }
        }

        private static void Handle(string command, string text)
        {
            var words = text.Split(' ');
            switch (command)
            {
                case "tap": Stubs.Host.Tap(text); break;
                case "type": Stubs.Host.Type(text); break;
                case "pick": Stubs.Host.Pick(text); break;
                case "refresh": Stubs.Host.Refresh(); break;
                case "answer": Stubs.Host.Answer(text); break;
                case "back": Stubs.Host.Back(); break;
                case "menu": Stubs.Host.Menu(); break;
                case "boot": ((PowerManager)Application.Context.GetSystemService(Context.PowerService)).Reboot(null); break;
                case "beacon":
                    if (words[0] == "enter")
                        BeaconManager.Host.See(words[1], int.Parse(words[2]), int.Parse(words[3]));
                    else
                        BeaconManager.Host.Lose(words[1], int.Parse(words[2]), int.Parse(words[3]));
                    break;
                case "alarms": Console.WriteLine("(" + AlarmManager.Host.FireAll() + " alarms went off)"); break;
                case "notifications":
                    var posted = NotificationManager.Host.Posted;
                    for (var i = 0; i < posted.Count; i++)
                        Console.WriteLine((i + 1) + ". " + posted[i].Title + ": " + posted[i].Text);
                    Console.WriteLine("(" + posted.Count + " notifications)");
                    break;
                case "open": NotificationManager.Host.Open(int.Parse(text)); break;
                case "bluetooth": BeaconManager.Host.IsBluetoothOn = text == "on"; break;
                case "location": CrossGeolocator.Current.IsGeolocationEnabled = text == "on"; break;
                case "resume": Stubs.Host.Activity.Resume(); break;
                case "debug":
                    // Built over the app's database as App.Init builds its managers.
                    var repositories = new RepositoriesContainer(Xamarin.Forms.DependencyService.Get<ISqlite>());
                    Stubs.Host.Push(text == "sites" ? new TestSitesDataPage(new SitesManager(new OAuth2WebClient(), repositories)) : new TestActivitiesDataPage(new ActivitiesManager(repositories)));
                    break;
                default: Console.WriteLine("(unknown event: " + command + ")"); break;
            }
        }
    }
}
