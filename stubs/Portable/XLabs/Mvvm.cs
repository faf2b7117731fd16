// Stands in for XLabs.Platform.Mvvm (IXFormsApp, the app lifetime events), XLabs.EventArgs<T>,
// XLabs.Enums.Orientation and XLabs.Forms.Mvvm's app base class that a platform's app object
// (the Android host's XFormsAppDroid) derives from to raise those events.
using System;

namespace XLabs
{
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}

namespace XLabs.Enums
{
    public enum Orientation
    {
    }
}

namespace XLabs.Platform.Mvvm
{
    public interface IXFormsApp
    {
        event EventHandler<EventArgs> Closing;
        event EventHandler<EventArgs> Error;
        event EventHandler<EventArgs> Initialize;
        event EventHandler<EventArgs> Resumed;
        event EventHandler<EventArgs<XLabs.Enums.Orientation>> Rotation;
        event EventHandler<EventArgs> Startup;
        event EventHandler<EventArgs> Suspended;
    }

    public interface IXFormsApp<TApp> : IXFormsApp
    {
        TApp AppContext { get; set; }

        void Init(TApp app, bool initServices);
    }
}

namespace XLabs.Forms.Mvvm
{
    using XLabs.Platform.Mvvm;

    /// <summary>Keeps the handlers App attaches; the platform raises Startup and Resumed from its lifecycle.</summary>
    public abstract class XFormsApp<TApp> : IXFormsApp<TApp>
    {
        public event EventHandler<EventArgs> Closing, Error, Initialize, Resumed, Startup, Suspended;
        public event EventHandler<EventArgs<XLabs.Enums.Orientation>> Rotation;

        public TApp AppContext { get; set; }

        public virtual void Init(TApp app, bool initServices)
        {
            AppContext = app;
        }

        public void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        public void OnResumed()
        {
            Resumed?.Invoke(this, EventArgs.Empty);
        }
    }
}
