/*
 * Sends a view intent for a market: uri that names this app's package.
 */
[assembly: Xamarin.Forms.Dependency(typeof(AlroNia.Droid.Services.RateAppAndroid))]
namespace AlroNia.Droid.Services
{
    using Android.App;
    using Android.Content;
    using Core.Services;

    public class RateAppAndroid: IRateApp
    {
        /// <summary>
        /// Opens this app's page in the store app.
        /// </summary>
        public void ShowRateApp()
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + Application.Context.PackageName));
            // Starting an activity from the application context rather than from an activity needs
            // the new task flag.
            intent.AddFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(intent);
        }
    }
}
