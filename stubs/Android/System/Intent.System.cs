// Stands in for the parts of Mono.Android's Android.Content.Intent that the system behaviour uses:
// an intent for another app (action and data, e.g. the store page), flags, and the match Android
// makes between intents (Intent.filterEquals: action, data and component; extras don't count).
namespace Android.Content
{
    using System;

    public partial class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action, Android.Net.Uri uri)
            : this(action)
        {
            Data = uri;
        }

        public Android.Net.Uri Data { get; set; }

        public ActivityFlags Flags { get; set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public bool FilterEquals(Intent other)
        {
            return other != null && Action == other.Action && Component == other.Component && Data?.ToString() == other.Data?.ToString();
        }

        public override string ToString()
        {
            return "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "") + (Component != null ? "cmp=" + Component.Name + " " : "") + "}";
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 268435456,
        SingleTop = 536870912,
    }
}
