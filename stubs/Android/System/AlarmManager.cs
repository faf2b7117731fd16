// Stands in for Mono.Android's Android.App.AlarmManager: alarms kept until the host fires them
// (AlarmManager.Host.FireAll, the host's "alarms"), each sending its PendingIntent. Setting an
// alarm for a PendingIntent already set replaces it; Cancel removes it. The app sets alarms from any thread.
namespace Android.App
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Android.Content;

    public partial class AlarmManager : Java.Lang.Object
    {
        private readonly List<KeyValuePair<long, PendingIntent>> _alarms = new List<KeyValuePair<long, PendingIntent>>();

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            lock (_alarms)
            {
                Cancel(operation);
                _alarms.Add(new KeyValuePair<long, PendingIntent>(triggerAtMillis, operation));
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (_alarms)
                _alarms.RemoveAll(alarm => alarm.Value == operation);
        }

        /// <summary>The phone's clock, played by the host.</summary>
        public static class Host
        {
            private static AlarmManager Alarms
            {
                get { return (AlarmManager)Application.Context.GetSystemService(Context.AlarmService); }
            }

            /// <summary>The pending alarms, soonest first: trigger time and what it sends.</summary>
            public static IList<string> Pending
            {
                get { lock (Alarms._alarms) return Alarms._alarms.OrderBy(a => a.Key).Select(a => DateTimeOffset.FromUnixTimeMilliseconds(a.Key).LocalDateTime + " " + a.Value).ToList(); }
            }

            /// <summary>Time passes until every pending alarm has gone off, soonest first; returns how many went off.</summary>
            public static int FireAll()
            {
                List<KeyValuePair<long, PendingIntent>> due;
                lock (Alarms._alarms)
                {
                    due = Alarms._alarms.OrderBy(a => a.Key).ToList();
                    Alarms._alarms.Clear();
                }
                foreach (var alarm in due)
                {
                    alarm.Value.Send();
                }
                return due.Count;
            }
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3,
    }
}
