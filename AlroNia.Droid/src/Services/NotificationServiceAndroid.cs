/*
 * Builds each notification when it is scheduled and hands it to a broadcast alarm instead of
 * posting it. Schedule draws one request code per call and uses it three ways: for the tap's
 * activity PendingIntent, for the alarm's broadcast PendingIntent and as the notification id. This
 * keeps notifications scheduled side by side from sharing intents or extras.
 * DeleteAllPendingNotifications walks those codes back up to the counter.
 */
[assembly: Xamarin.Forms.Dependency(typeof(AlroNia.Droid.Services.NotificationServiceAndroid))]
namespace AlroNia.Droid.Services
{
    using System;
    using Android.App;
    using Android.Content;
    using Core;
    using Core.Configuration;
    using Core.Constants;
    using Core.Services;

    /// <summary>
    /// Schedules each notification as an alarm; ScheduledNotificationAlarmReceiver posts it when
    /// the alarm goes off. Its tap opens MainActivity with the action and extras HandleNotifications
    /// reads.
    /// </summary>
    public class NotificationServiceAndroid: NotificationServiceBase
    {
        // Request codes are handed out in order from 0, so DeleteAllPendingNotifications can rebuild
        // and cancel every alarm scheduled since the last delete.
        private static int _nextRequestCode;

        public override void ScheduleTextNotification(int callelorSmartSpaceId, string title, string message, DateTime? triggerDateTime = null)
        {
            // Text and survey notifications carry a null url; the action alone tells MainActivity
            // what to show.
            Schedule(Notifications.CallelorNotificationShowTextIntentAction, callelorSmartSpaceId, title, message, null, triggerDateTime);
        }

        public override void ScheduleUrlNotification(int callelorSmartSpaceId, string title, string message, string url, DateTime? triggerDateTime = null)
        {
            Schedule(Notifications.CallelorNotificationOpenUrlIntentAction, callelorSmartSpaceId, title, message, url, triggerDateTime);
        }

        public override void ScheduleSurveyNotification(int callelorSmartSpaceId, string title, string message, DateTime? triggerDateTime = null)
        {
            Schedule(Notifications.CallelorNotificationShowSurveyIntentAction, callelorSmartSpaceId, title, message, null, triggerDateTime);
        }

        public override void SchedulePrizeNotification()
        {
            // Uses -1 in place of a smart space id, and takes the prize url and trigger time from
            // the current configuration.
            Schedule(Notifications.CallelorNotificationOpenUrlIntentAction, -1, AppResources.CALLELORPrizeNotificationTitle, AppResources.CALLELORPrizeNotificationMessage,
                ConfigurationManager.Current.CALLELORPrizeUrl, ConfigurationManager.Current.CALLELORPrizeNotificationTriggerDateTime);
        }

        public override void DeleteAllPendingNotifications()
        {
            var alarmManager = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
            for (var requestCode = 0; requestCode < _nextRequestCode; requestCode++)
            {
                // PendingIntent matching ignores extras, so an intent holding only the alarm
                // action, with the same request code, finds the alarm that Schedule set.
                alarmManager.Cancel(PendingIntent.GetBroadcast(Application.Context, requestCode, new Intent(Notifications.CallelorNotificationAlarmAction), PendingIntentFlags.UpdateCurrent));
            }
            // The next Schedule starts again at code 0.
            _nextRequestCode = 0;
        }

        private void Schedule(string action, int callelorSmartSpaceId, string title, string message, string url, DateTime? triggerDateTime)
        {
            var context = Application.Context;
            // This is a post-increment: the first call gets 0 and leaves the counter at 1.
            var requestCode = _nextRequestCode++;

            var contentIntent = new Intent(context, typeof(MainActivity));
            contentIntent.SetAction(action);
            contentIntent.PutExtra(Notifications.Parameters.Title, title);
            contentIntent.PutExtra(Notifications.Parameters.Message, message);
            contentIntent.PutExtra(Notifications.Parameters.Url, url);
            contentIntent.PutExtra(Notifications.Parameters.CallelorSmartSpaceId, callelorSmartSpaceId);

            // UpdateCurrent replaces the extras of a matching PendingIntent, and distinct request
            // codes stop one notification's title, message or url from overwriting another's. Auto
            // cancel removes the notification once it is tapped.
            var notification = new Notification.Builder(context)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetSmallIcon(Resource.Drawable.icon)
                .SetAutoCancel(true)
                .SetContentIntent(PendingIntent.GetActivity(context, requestCode, contentIntent, PendingIntentFlags.UpdateCurrent))
                .Build();

            var alarmIntent = new Intent(Notifications.CallelorNotificationAlarmAction);
            // The receiver gets the built notification along with the action as its tag and the
            // request code as its id.
            alarmIntent.PutExtra(Notifications.Parameters.Notification, notification);
            alarmIntent.PutExtra(Notifications.Parameters.NotificationTag, action);
            alarmIntent.PutExtra(Notifications.Parameters.NotificationId, requestCode);

            // A null trigger time means now.
            var triggerAtMillis = new DateTimeOffset(triggerDateTime ?? DateTime.Now).ToUnixTimeMilliseconds();
            var alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            // RtcWakeup counts wall-clock time and wakes the device; a trigger time already in the
            // past fires at once, as a null trigger does.
            alarmManager.Set(AlarmType.RtcWakeup, triggerAtMillis, PendingIntent.GetBroadcast(context, requestCode, alarmIntent, PendingIntentFlags.UpdateCurrent));
        }
    }
}
