/*
 * Defines intent action names and the parameter keys that accompany notifications. Every action is
 * a const concatenated from one private prefix, so all share the same leading text. Parameters
 * lists the key names for values attached to a notification, such as title, message, URL, tag and
 * id.
 */
namespace AlroNia.Core.Constants
{
    public class Notifications
    {
        // Intent and actions
        private const string IntentActionPrefix = "com.taltetra.android.AlroNia.";
        /// <summary>
        /// Concatenation of consts is evaluated at compile time, so these stay const and can serve
        /// as switch case labels or attribute arguments.
        /// </summary>
        public const string CallelorNotificationAlarmAction = IntentActionPrefix+"CallelorNotificationAlarm";
        public const string CallelorNotificationShowTextIntentAction = IntentActionPrefix+"ShowText";
        public const string CallelorNotificationOpenUrlIntentAction = IntentActionPrefix+IntentActionPrefix+"OpenUrl";
        public const string CallelorNotificationShowSurveyIntentAction = IntentActionPrefix+IntentActionPrefix+"ShowSurvey";

        /// <summary>
        /// A value stored under one of these names can only be read back with the same constant.
        /// </summary>
        public static class Parameters
        {
            public const string CallelorSmartSpaceId = "CallelorSmartSpaceId";
            public const string BeaconEventType = "BeaconEventType";
            public const string Title = "NotificationTitle";
            public const string Message = "NotificationMessage";
            public const string Url = "Url";
            public const string NotificationTag = "NotificationTag";
            public const string NotificationId = "NotificationId";
            public const string Notification = "Notification";
        }   
    }    
}
