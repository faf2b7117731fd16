/*
 * Receives the app's own non-exported notification alarm broadcasts. It posts the prebuilt
 * Notification carried in the intent under its tag and id, but only while beacon notifications are
 * enabled in settings.
 */
namespace AlroNia.Droid.Receivers
{
    using Android.App;
    using Android.Content;
    using Core.Helpers;

    /// <summary>This BroadcastReceiver is responds to the ScheduledNotificationAlarm Intents.</summary>
    [BroadcastReceiver(Exported = false)]
    [IntentFilter(new[] { "com.taltetra.android.AlroNia.CallelorNotificationAlarm" })]
    public class ScheduledNotificationAlarmReceiver: BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            var notification = (Notification)intent.GetParcelableExtra("Notification");
            var notificationTag = intent.GetStringExtra("NotificationTag");
            // The id falls back to -1 when the extra is missing, and posting again with the same
            // tag and id pair replaces the earlier notification.
            var notificationId = intent.GetIntExtra("NotificationId", -1);

            // When notifications are disabled, the alarm is dropped, not deferred.
            if (Settings.IbeaconNotificationsEnabled)
            {
                var notificationManager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
                notificationManager.Notify(notificationTag, notificationId, notification);
            }
        }
    }
}
