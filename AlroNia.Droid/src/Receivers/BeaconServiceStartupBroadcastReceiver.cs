/*
 * On device boot, it sets the app's resource culture from saved settings, starts the beacon
 * background service again and reschedules all pending notifications from SQLite-backed
 * repositories.
 */
namespace AlroNia.Droid.Receivers
{
    using System.Globalization;
    using Android.App;
    using Android.Content;
    using Core.Helpers;
    using Core.Repositories;
    using Services;

    [BroadcastReceiver]
    [IntentFilter(new[] { "android.intent.action.BOOT_COMPLETED" })]
    public class BeaconServiceStartupBroadcastReceiver: BroadcastReceiver
    {
        public override async void OnReceive(Context context, Intent intent)
        {
            // The culture is set before any other work, so localized resources read while
            // rescheduling use the saved language.
            Core.AppResources.Culture = new CultureInfo(Settings.SelectedCulture);

            switch (intent.Action)
            {
                case Intent.ActionBootCompleted:
                    var restartServiceIntent = new Intent(context, typeof(BeaconServiceAndroid));
                    context.StartService(restartServiceIntent);

                    // The repositories and notification service are built directly here, not taken
                    // from the IoC container.
                    var repositoriesContainer = new RepositoriesContainer(new Repositories.SqliteAndroid());
                    var notificationService = new NotificationServiceAndroid
                    {
                        RepositoriesContainer = repositoriesContainer,
                    };
                    notificationService.RescheduleAllPendingNotifications();
                    break;
            }
        }
    }
}
