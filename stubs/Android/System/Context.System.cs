// Stands in for Mono.Android's Android.Content.Context as the system behaviour needs it: the system
// services (alarms, notifications, power), starting a [Service], delivering a broadcast to the
// receivers whose [IntentFilter] names its action, the app's files folder and package, and the
// content providers. Started services and system services live until the host reboots the phone.
namespace Android.Content
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Android.App;
    using Android.OS;

    public partial class Context
    {
        public const string AlarmService = "alarm";
        public const string PowerService = "power";

        private static readonly Dictionary<string, Java.Lang.Object> SystemServices = new Dictionary<string, Java.Lang.Object>();
        private static readonly Dictionary<Type, Service> RunningServices = new Dictionary<Type, Service>();
        private static readonly ContentResolver Providers = new ContentResolver();
        private static int _lastStartId;

        public Java.Lang.Object GetSystemService(string name)
        {
            Java.Lang.Object service;
            if (!SystemServices.TryGetValue(name, out service))
            {
                service = name == NotificationService ? new NotificationManager()
                    : name == AlarmService ? new AlarmManager()
                    : name == PowerService ? (Java.Lang.Object)new PowerManager() : null;
                SystemServices[name] = service;
            }
            return service;
        }

        public ContentResolver ContentResolver
        {
            get { return Providers; }
        }

        /// <summary>The app's private files folder.</summary>
        public Java.IO.File FilesDir
        {
            get { return new Java.IO.File(Stubs.AppFolder.Path); }
        }

        /// <summary>Creates the service named by the intent if it is not running (OnCreate), then hands it the intent.</summary>
        public void StartService(Intent service)
        {
            Service running;
            if (!RunningServices.TryGetValue(service.Component, out running))
            {
                RunningServices[service.Component] = running = (Service)Activator.CreateInstance(service.Component);
                running.OnCreate();
            }
            running.OnStartCommand(service, 0, ++_lastStartId);
        }

        /// <summary>Host: the running instance of a started service, or null.</summary>
        public static T RunningService<T>() where T : Service
        {
            Service running;
            return RunningServices.TryGetValue(typeof(T), out running) ? (T)running : null;
        }

        /// <summary>Delivers the intent to a new instance of each receiver (in the apps, which reference Android) it names or whose [IntentFilter] has its action.</summary>
        public void SendBroadcast(Intent intent)
        {
            var android = typeof(BroadcastReceiver).Assembly.GetName().Name;
            var receivers = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == android)).SelectMany(a => a.GetTypes())
                .Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract)
                .Where(t => t == intent.Component || (intent.Component == null && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action))));
            foreach (var receiver in receivers.ToList())
            {
                ((BroadcastReceiver)Activator.CreateInstance(receiver)).OnReceive(Application.Context, intent);
            }
        }

        /// <summary>A reboot stops the services and forgets alarms, notifications and pending intents.</summary>
        internal static void Reboot()
        {
            SystemServices.Clear();
            RunningServices.Clear();
            PendingIntent.Reboot();
        }
    }
}

namespace Android.OS
{
    using Android.App;
    using Android.Content;

    /// <summary>Stands in for Android.OS.PowerManager: the host's "boot" restarts the phone.</summary>
    public sealed partial class PowerManager : Java.Lang.Object
    {
        /// <summary>What a restart leaves of the system, and BOOT_COMPLETED to every receiver that asks for it.</summary>
        public void Reboot(string reason)
        {
            Context.Reboot();
            Application.Context.SendBroadcast(new Intent(Intent.ActionBootCompleted));
        }
    }
}

namespace Java.IO
{
    /// <summary>Stands in for Java.IO.File: a path on the phone.</summary>
    public partial class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = path;
        }

        public string AbsolutePath { get; }
    }
}

namespace Android.Util
{
    /// <summary>Stands in for Android.Util.DisplayMetrics: the screen's density (1 = 160 dpi).</summary>
    public partial class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
    }
}

namespace Android.Content.Res
{
    public partial class Resources
    {
        /// <summary>The phone's screen: 1080 x 1920 pixels at density 3 (xxhdpi), as the Forms stand-in describes it.</summary>
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { Density = 3 };
    }
}
