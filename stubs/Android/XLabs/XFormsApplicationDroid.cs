// Stands in for XLabs.Forms' Android app parts: XFormsApplicationDroid (a Forms activity that
// reports its start and resume) and XFormsAppDroid (the IXFormsApp whose Startup and Resumed
// follow the activity in its AppContext, and whose Init makes the e-mail service and the device
// available through DependencyService).
namespace XLabs.Forms
{
    using System;
    using XLabs.Forms.Mvvm;
    using XLabs.Platform.Device;
    using XLabs.Platform.Services.Email;

    public class XFormsApplicationDroid : Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
        // The app of the newest activity follows its start and resume (an earlier one is let go).
        internal static EventHandler Started;
        internal static EventHandler Resumed;

        protected override void OnStart()
        {
            base.OnStart();
            Started?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Resumed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class XFormsAppDroid : XFormsApp<XFormsApplicationDroid>
    {
        public override void Init(XFormsApplicationDroid app, bool initServices)
        {
            base.Init(app, initServices);
            XFormsApplicationDroid.Started = (sender, e) => { if (sender == AppContext) OnStartup(); };
            XFormsApplicationDroid.Resumed = (sender, e) => { if (sender == AppContext) OnResumed(); };
            if (initServices)
            {
                Xamarin.Forms.DependencyService.RegisterSingleton<IEmailService>(EmailService.Instance);
                Xamarin.Forms.DependencyService.RegisterSingleton<IDevice>(AndroidDevice.CurrentDevice);
            }
        }
    }
}
