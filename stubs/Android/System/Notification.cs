// Stands in for Mono.Android's Android.App.Notification (with Notification.Builder) and
// NotificationManager: the notifications posted on the phone, one per tag and id, kept until the
// host taps one (NotificationManager.Host.Open, the host's "open N"), which sends its content intent
// and, for an auto-cancel notification, removes it.
namespace Android.App
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Android.Content;

    public partial class Notification
    {
        public PendingIntent ContentIntent { get; set; }

        public NotificationFlags Flags { get; set; }

        public int Icon { get; set; }

        /// <summary>Stand-in: the title and text Android shows in the notification drawer.</summary>
        public string Title { get; set; }

        public string Text { get; set; }

        public partial class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title)
            {
                _notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.Text = text;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                _notification.Icon = icon;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                _notification.Flags = autoCancel ? _notification.Flags | NotificationFlags.AutoCancel : _notification.Flags & ~NotificationFlags.AutoCancel;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public Notification Build()
            {
                return _notification;
            }
        }
    }

    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16,
    }

    public partial class NotificationManager
    {
        private readonly List<Tuple<string, int, Notification>> _posted = new List<Tuple<string, int, Notification>>();

        /// <summary>Posts a notification; one already posted with the same tag and id is replaced.</summary>
        public void Notify(string tag, int id, Notification notification)
        {
            Cancel(tag, id);
            _posted.Add(Tuple.Create(tag, id, notification));
        }

        public void Cancel(string tag, int id)
        {
            _posted.RemoveAll(posted => posted.Item1 == tag && posted.Item2 == id);
        }

        /// <summary>The notification drawer, played by the host.</summary>
        public static class Host
        {
            private static NotificationManager Manager
            {
                get { return (NotificationManager)Application.Context.GetSystemService(Context.NotificationService); }
            }

            /// <summary>The posted notifications, oldest first (the host numbers them from 1).</summary>
            public static IList<Notification> Posted
            {
                get { return Manager._posted.Select(posted => posted.Item3).ToList(); }
            }

            /// <summary>Taps posted notification number (from 1).</summary>
            public static void Open(int number)
            {
                var posted = Manager._posted[number - 1];
                if (posted.Item3.Flags.HasFlag(NotificationFlags.AutoCancel))
                {
                    Manager._posted.Remove(posted);
                }
                posted.Item3.ContentIntent?.Send();
            }
        }
    }
}
