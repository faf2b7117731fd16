/*
 * Hides the app icon in the action bar for TIENavigationPage by setting it to the
 * transparant_layer drawable resource each time the element changes.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(AlroNia.Forms.Pages.TIENavigationPage), typeof(AlroNia.Droid.Renderers.TieNavigationPageRenderer))]
namespace AlroNia.Droid.Renderers
{
    using ActionBar = Android.App.ActionBar;
    using Activity = Android.App.Activity;

    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class TieNavigationPageRenderer: NavigationRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);

            RemoveAppIconFromActionBar();
        }

        private void RemoveAppIconFromActionBar()
        {
            // The cast requires the renderer's Context to be the hosting Activity, and the icon
            // applies to that activity's whole action bar.
            ActionBar actionBar = ((Activity)Context).ActionBar;
            actionBar.SetIcon(Resource.Drawable.transparant_layer);
        }
    }
}
