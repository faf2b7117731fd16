// Stands in for Xamarin.Forms.Platform.Android's FormsApplicationActivity: LoadApplication makes
// the app current and has the host show its pages; the activity's lifecycle runs the app's
// (OnStart on the first start, OnSleep on pause, OnResume on coming back).
namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : global::Android.App.Activity
    {
        private Application _application;
        private bool _started;
        private bool _paused;

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            _application = application;
            Stubs.Host.Show(this, application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!_started && _application != null)
            {
                _started = true;
                _application.SendStart();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            _paused = true;
            _application?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_paused)
            {
                _paused = false;
                _application?.SendResume();
            }
        }
    }
}
