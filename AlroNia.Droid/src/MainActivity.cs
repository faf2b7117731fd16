/*
 * Hosts the shared Xamarin.Forms app in one Android activity. OnCreate sets up the XLabs IoC
 * resolver, or points the existing one at this activity. It then initializes Forms and Maps, loads
 * Forms.App, copies the rate-app prompt thresholds from configuration and routes the launching
 * intent's notification data. Because the activity is single-top, later notification intents
 * arrive through OnNewIntent and take the same routing. That routing casts
 * Xamarin.Forms.Application.Current to Forms.App, so it needs the app loaded in OnCreate.
 */
namespace AlroNia.Droid
{
    using System;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Core;
    using Core.Configuration;
    using Core.Managers;
    using Core.Repositories;
    using iBeaconNotifiers;
    using InAppAnalytics;
    using Services;
    using XLabs.Forms;
    using XLabs.Ioc;
    using XLabs.Platform.Device;
    using XLabs.Platform.Mvvm;

    /// <summary>
    /// With SingleTop, an intent aimed at a running instance goes to OnNewIntent instead of
    /// creating a second activity, and screen-size or orientation changes do not recreate it.
    /// </summary>
    [Activity(Label = "This is Ralrilio", Icon = "@drawable/icon", Theme = "@style/HoloLight", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class MainActivity: XFormsApplicationDroid
    {
        private static Func<IResolver, IDevice> _customCreateDeviceFunc = resolver => AndroidDevice.CurrentDevice;

        /// <summary>
        /// The display is taken from whatever IDevice the resolver returns, so it depends on the
        /// device registration made in SetIoc.
        /// </summary>
        private static Func<IResolver, IDisplay> _customCreateDisplayFunc =
            resolver => resolver.Resolve<IDevice>().Display;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Initialize Dependency Injection is initializing twice with fast deploy.
            if (!Resolver.IsSet)
            {
                SetIoc();
            }
            else
            {
                // The resolver outlives this activity instance, so the already registered app
                // object is repointed at the new activity as its context.
                var xFormsApp = Resolver.Resolve<IXFormsApp>() as IXFormsApp<XFormsApplicationDroid>;
                xFormsApp.AppContext = this;
            }

            // Forms must be initialized before Forms.App is constructed and loaded below.
            Xamarin.Forms.Forms.Init(this, bundle);

            Xamarin.FormsMaps.Init(this, bundle);

            var app = new Forms.App();

            LoadApplication(app);

            AuditApp.Android.AndroidInterceptAudit.Instance.TimeUntilPrompt = ConfigurationManager.Current.TimeUntilRateAppPrompt;
            AuditApp.Android.AndroidInterceptAudit.Instance.UsesUntilPrompt = ConfigurationManager.Current.UsesUntilRateAppPrompt;

            // A notification tapped while the app was not running arrives here as the launching
            // intent.
            HandleNotifications(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            HandleNotifications(intent);
        }

        private void SetIoc()
        {
            var container = new SimpleContainer();
            container.Register(_customCreateDeviceFunc);
            container.Register(_customCreateDisplayFunc);

            var app = new XFormsAppDroid();
            app.Init(this, true);

            container.Register<IDependencyContainer>(container);
            container.Register<IXFormsApp>(app);

            // After this Resolver.IsSet is true, so any later OnCreate takes the else branch
            // instead of building a second container.
            Resolver.SetResolver(container.GetResolver());
        }

        /// <summary>
        /// The action string chooses one of three alerts; any other action, such as a normal
        /// launcher start, shows nothing. A missing smart space id is read as -1.
        /// </summary>
        private void HandleNotifications(Intent intent)
        {
            var xamarinFormsApp = (Forms.App)Xamarin.Forms.Application.Current;

            var action = intent.Action;

            // show text
            var title = intent.GetStringExtra("NotificationTitle");
            var message = intent.GetStringExtra("NotificationMessage");
            var callelorSmartSpaceId = intent.GetIntExtra("CallelorSmartSpaceId", -1);

            if (action == "com.taltetra.android.AlroNia.ShowText")
            {
                xamarinFormsApp.DisplayAlertForNotification(title, message, false, null);
            }

            // open url
            if (action == "com.taltetra.android.AlroNia.com.taltetra.android.AlroNia.OpenUrl")
            {
                var url = intent.GetStringExtra("Url");
                // The alert offers a follow-up action that opens the URL from the intent in a web
                // view.
                xamarinFormsApp.DisplayAlertForNotification(title, message, true, () => { xamarinFormsApp.DisplayWebView(url); });
            }

            // show survey
            if (action == "com.taltetra.android.AlroNia.com.taltetra.android.AlroNia.ShowSurvey")
            {
                xamarinFormsApp.DisplayAlertForNotification(title, message, true, () => { xamarinFormsApp.ShowCALLELORSurvey(callelorSmartSpaceId); });
            }
        }
    }
}
