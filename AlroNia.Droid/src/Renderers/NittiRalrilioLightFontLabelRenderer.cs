/*
 * Loads the bundled OpenType font from the app's assets and sets it on each
 * NittiRalrilioLightFontLabel's native TextView after the base renderer builds it.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(AlroNia.Forms.Views.NittiRalrilioLightFontLabel), typeof(AlroNia.Droid.Renderers.NittiRalrilioLightFontLabelRenderer))]
namespace AlroNia.Droid.Renderers
{
    using Android.Graphics;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class NittiRalrilioLightFontLabelRenderer: LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            var label = Control;

            // The asset name must match the file exactly, spaces included; a missing asset makes
            // the call fail.
            var font = Typeface.CreateFromAsset(Forms.Context.Assets, "Nitti Ralrilio Light.otf");

            label.Typeface = font;
        }
    }
}
