// Stands in for Mono.Android's Context.StartActivity and Context.PackageName: an intent naming one
// of the app's activities starts it, or, for a single-top activity already on screen, is delivered
// to it (OnNewIntent); an intent for another app (the store's page, a web page) is recorded as
// opened by the host (Stubs.Host.OpenedUris). The package name is the installed app's manifest's.
namespace Android.Content
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;
    using Android.App;
    using Android.Content.PM;

    public partial class Context
    {
        public string PackageName
        {
            get
            {
                var app = AppDomain.CurrentDomain.GetAssemblies().First(a => !a.IsDynamic && a.GetManifestResourceNames().Contains("AndroidManifest.xml"));
                return XDocument.Load(app.GetManifestResourceStream("AndroidManifest.xml")).Root.Attribute("package").Value;
            }
        }

        public void StartActivity(Intent intent)
        {
            if (intent.Component == null)
            {
                Stubs.Host.OpenedUris.Add(new Uri(intent.Data.ToString()));
                Stubs.Host.Print("(opens " + intent.Data + ")");
                return;
            }

            var running = Stubs.Host.Activity;
            var singleTop = intent.Component.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop || intent.Flags.HasFlag(ActivityFlags.SingleTop);
            if (running != null && running.GetType() == intent.Component && singleTop)
            {
                running.NewIntent(intent);
            }
            else
            {
                ((Activity)Activator.CreateInstance(intent.Component)).Launch(intent);
            }
        }
    }
}
