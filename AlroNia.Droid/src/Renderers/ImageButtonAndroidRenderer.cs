/*
 * Draws XLabs ImageButton controls with the standard Forms button renderer, then sets the native
 * button's background color to transparent.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(XLabs.Forms.Controls.ImageButton), typeof(AlroNia.Droid.Renderers.ImageButtonAndroidRenderer))]
namespace AlroNia.Droid.Renderers
{
    using Android.Graphics;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    internal class ImageButtonAndroidRenderer : ButtonRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            Control.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
        }
    }
}
