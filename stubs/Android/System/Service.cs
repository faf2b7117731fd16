// Stands in for Mono.Android's Android.App.Service and Android.OS.IBinder: a service the system
// creates once (OnCreate) and hands each StartService intent (OnStartCommand).
namespace Android.App
{
    using Android.Content;
    using Android.OS;

    public abstract partial class Service : Context
    {
        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public abstract IBinder OnBind(Intent intent);
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1,
    }

    [System.Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }
}

namespace Android.OS
{
    public partial interface IBinder : Android.Runtime.IJavaObject
    {
    }
}
