// Stands in for Mono.Android's Android.App.PendingIntent: an intent the system sends later on the
// app's behalf, as a broadcast or as an activity start. As on Android, asking again for the same
// kind, request code and intent (Intent.FilterEquals) gives the same PendingIntent; UpdateCurrent
// replaces its extras.
namespace Android.App
{
    using System;
    using System.Collections.Generic;
    using Android.Content;

    public sealed partial class PendingIntent : Java.Lang.Object
    {
        private static readonly List<PendingIntent> Existing = new List<PendingIntent>();

        private readonly bool _isBroadcast;
        private readonly Context _context;
        private readonly int _requestCode;
        private Intent _intent;

        private PendingIntent(bool isBroadcast, Context context, int requestCode, Intent intent)
        {
            _isBroadcast = isBroadcast;
            _context = context;
            _requestCode = requestCode;
            _intent = intent;
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(true, context, requestCode, intent, flags);
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(false, context, requestCode, intent, flags);
        }

        /// <summary>
        /// Of the flags, only UpdateCurrent counts in this stub, which otherwise creates or reuses
        /// as usual. On Android, NoCreate gives null when nothing matches, CancelCurrent cancels
        /// the match and makes a new PendingIntent, and a OneShot intent can be sent only once.
        /// </summary>
        private static PendingIntent Get(bool isBroadcast, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var pendingIntent = Existing.Find(p => p._isBroadcast == isBroadcast && p._requestCode == requestCode && p._intent.FilterEquals(intent));
            if (pendingIntent == null)
            {
                pendingIntent = new PendingIntent(isBroadcast, context, requestCode, intent);
                Existing.Add(pendingIntent);
            }
            else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
            {
                pendingIntent._intent = intent;
            }
            return pendingIntent;
        }

        public void Send()
        {
            if (_isBroadcast)
            {
                _context.SendBroadcast(_intent);
            }
            else
            {
                _context.StartActivity(_intent);
            }
        }

        /// <summary>A reboot forgets every PendingIntent.</summary>
        internal static void Reboot()
        {
            Existing.Clear();
        }

        public override string ToString()
        {
            return (_isBroadcast ? "broadcast #" : "activity #") + _requestCode + " " + _intent;
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
        NoCreate = 536870912,
        CancelCurrent = 268435456,
        UpdateCurrent = 134217728,
    }
}
