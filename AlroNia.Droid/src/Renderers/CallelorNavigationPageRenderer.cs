/*
 * Hides the app icon in the action bar for CallelorNavigationPage by replacing it with a
 * transparent color drawable each time the element changes.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(AlroNia.Forms.Pages.CallelorNavigationPage), typeof(AlroNia.Droid.Renderers.CallelorNavigationPageRenderer))]
namespace AlroNia.Droid.Renderers
{
    using Android.Graphics.Drawables;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;
    using ActionBar = Android.App.ActionBar;
    using Activity = Android.App.Activity;

    public class CallelorNavigationPageRenderer: NavigationRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);

            RemoveAppIconFromActionBar();
        }

        private void RemoveAppIconFromActionBar()
        {
            // The cast requires the renderer's Context to be the hosting Activity, and the icon
            // change applies to that activity's whole action bar.
            ActionBar actionBar = ((Activity)Context).ActionBar;
            actionBar.SetIcon(new ColorDrawable(Xamarin.Forms.Color.Transparent.ToAndroid()));
        }
    }
}
