// Stands in for Mono.Android's Android.App: the manifest attributes, Activity with its lifecycle
// (driven by the host through Launch/NewIntent/Pause/Resume), the action bar with its tabs, the
// application context, and the notification types the system-behaviour files fill in.
namespace Android.App
{
    using System;
    using System.Collections.Generic;
    using Android.Content;
    using Android.Graphics.Drawables;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class BroadcastReceiverAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ServiceAttribute : Attribute
    {
    }

    public partial class Activity : Context
    {
        private ActionBar _actionBar;
        private bool _stopped;

        public Intent Intent { get; set; }

        public ActionBar ActionBar
        {
            get { return _actionBar ?? (_actionBar = new ActionBar()); }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }

        /// <summary>Host: the activity is created with this intent and comes to the front.</summary>
        public void Launch(Intent intent)
        {
            Intent = intent;
            OnCreate(null);
            OnStart();
            OnResume();
        }

        /// <summary>Host: an intent for the running (single top) activity.</summary>
        public void NewIntent(Intent intent)
        {
            OnPause();
            OnNewIntent(intent);
            OnResume();
        }

        /// <summary>Host: the activity goes to the background.</summary>
        public void Pause()
        {
            OnPause();
            OnStop();
            _stopped = true;
        }

        /// <summary>Host: the activity comes back to the front (from the background, where it goes first if it is not there).</summary>
        public void Resume()
        {
            if (!_stopped)
            {
                Pause();
            }
            _stopped = false;
            OnRestart();
            OnStart();
            OnResume();
        }
    }

    public partial class ActionBar : Java.Lang.Object
    {
        private readonly List<Tab> _tabs = new List<Tab>();

        /// <summary>Stand-in: the icon last set.</summary>
        public Drawable Icon { get; private set; }

        public int TabCount
        {
            get { return _tabs.Count; }
        }

        public void SetIcon(Drawable icon)
        {
            Icon = icon;
        }

        public void SetIcon(int resId)
        {
            Icon = Application.Context.Resources.GetDrawable(resId);
        }

        public Tab NewTab()
        {
            return new Tab();
        }

        public void AddTab(Tab tab)
        {
            _tabs.Add(tab);
        }

        public void RemoveAllTabs()
        {
            _tabs.Clear();
        }

        public Tab GetTabAt(int index)
        {
            return _tabs[index];
        }

        public partial class Tab : Java.Lang.Object
        {
            public string Text { get; private set; }
            public Drawable Icon { get; private set; }

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public Tab SetIcon(Drawable icon)
            {
                Icon = icon;
                return this;
            }
        }
    }

    public partial class Application : Context
    {
        /// <summary>The application context.</summary>
        public static Context Context { get; } = new Application();
    }

    public partial class Notification : Java.Lang.Object, IParcelable
    {
    }

    public partial class NotificationManager : Java.Lang.Object
    {
    }
}
