using System;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Net;
using System.Net.Http;
using AlroNia.Core.Services;
using AlroNia.Droid;
using AlroNia.Droid.Services;
using Android.App;
using Android.Content;
using Flurl.Http;
using Flurl.Http.Configuration;
using Geolocator.Plugin;
using Geolocator.Plugin.Abstractions;
using Stubs;
using XLabs.Ioc;
using Xunit;

namespace AlroNia.Tests
{
    /// <summary>The stand-in server on the start program's sample (stubs/Server/data, copied to data/app).</summary>
    public sealed class AppServerFixture : ServerFixture
    {
        public AppServerFixture() : base("app")
        {
        }
    }

    /// <summary>
    /// Each test is a newly installed app: an empty app folder (settings file and database), started as the
    /// host starts it, through MainActivity.
    /// </summary>
    public abstract class AppTests : IClassFixture<AppServerFixture>
    {
        protected readonly AppServerFixture Server;

        protected AppTests(AppServerFixture server)
        {
            Server = server;
            AppFolder.Path = Directory.CreateTempSubdirectory("alronia-app").FullName;
            Host.Print = text => { };
            CrossGeolocator.Current = new GeolocatorImplementation { CurrentPosition = new Position { Latitude = 51.4433, Longitude = 5.4791 } };
            // A new install runs in a new process: no alarms, notifications or services of an earlier test, and a beacon service not yet bound.
            Context.Reboot();
            Xamarin.Forms.DependencyService.RegisterSingleton<IBeaconService>(new BeaconServiceAndroid());
        }

        /// <summary>The app's process starts and the launcher opens MainActivity; returns the first screen.</summary>
        protected static string Start()
        {
            Resolver.SetResolver(null);
            new MainActivity().Launch(new Intent(Application.Context, typeof(MainActivity)) { Action = "android.intent.action.MAIN" });
            return Host.WaitIdle();
        }

        /// <summary>The app's process ends: its programme stops listening for a culture change, earlier apps are let go.</summary>
        internal static void End()
        {
            var menu = Xamarin.Forms.Application.Current?.MainPage as Xamarin.Forms.MasterDetailPage;
            var programme = (menu?.Detail as Xamarin.Forms.NavigationPage)?.RootPage.BindingContext;
            if (programme != null)
                Xamarin.Forms.MessagingCenter.Unsubscribe<AlroNia.Core.Managers.CallelorSettingsManager>(programme, "DidChangeAppCulture");
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>Waits, at most the host's idle timeout, for what the app shows or does after its screen went quiet.</summary>
        protected static void Until(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < Host.IdleTimeout)
                Thread.Sleep(50);
        }

        /// <summary>Runs with every connection refused: the proxy the app's requests go through is gone.</summary>
        protected static T Refused<T>(Func<T> run)
        {
            var proxy = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
            FlurlHttp.GlobalSettings.FlurlClientFactory = new PerHostFlurlClientFactory();
            try
            {
                return run();
            }
            finally
            {
                HttpClient.DefaultProxy = proxy;
                FlurlHttp.GlobalSettings.FlurlClientFactory = new PerHostFlurlClientFactory();
            }
        }

        protected static string Tap(string text)
        {
            Host.Tap(text);
            return Host.Screen;
        }
    }
}
