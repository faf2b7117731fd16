// Stands in for Mono.Android's Android.Content (Context, Intent with its extras, BroadcastReceiver),
// Android.Content.PM (ConfigChanges, LaunchMode), Android.Content.Res (Resources, AssetManager)
// and Android.OS (Bundle, IParcelable).
namespace Android.Content
{
    using System;
    using System.Collections.Generic;
    using Android.OS;

    public partial class Context
    {
        public const string NotificationService = "notification";

        public Res.AssetManager Assets { get; } = new Res.AssetManager();

        public Res.Resources Resources { get; } = new Res.Resources();
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// packageContext is ignored and the Type itself is kept; Android's Intent(Context, Class)
        /// builds a ComponentName from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; set; }

        /// <summary>Stand-in: the activity, service or receiver class the intent names.</summary>
        public Type Component { get; set; }

        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable value) { _extras[name] = value; return this; }

        public string GetStringExtra(string name)
        {
            object value;
            return _extras.TryGetValue(name, out value) ? value as string : null;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            object value;
            return _extras.TryGetValue(name, out value) && value is int ? (int)value : defaultValue;
        }

        public IParcelable GetParcelableExtra(string name)
        {
            object value;
            return _extras.TryGetValue(name, out value) ? value as IParcelable : null;
        }
    }

    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.PM
{
    using System;

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
    }
}

namespace Android.Content.Res
{
    using Android.Graphics.Drawables;

    public partial class AssetManager : Java.Lang.Object
    {
    }

    public partial class Resources : Java.Lang.Object
    {
        /// <summary>A drawable stands for its resource id; there are no images here.</summary>
        public Drawable GetDrawable(int id)
        {
            // Any id gives a drawable here, unlike Android, which throws
            // Resources.NotFoundException for an id the app does not have.
            return new Drawable { ResourceId = id };
        }
    }
}

namespace Android.OS
{
    public partial interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public partial class Bundle : Java.Lang.Object, IParcelable
    {
    }
}
