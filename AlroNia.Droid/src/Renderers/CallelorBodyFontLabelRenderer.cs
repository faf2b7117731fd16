/*
 * Gives each CALLELORBodyFontLabel a normal-style Arial typeface, set on the native TextView after
 * the base renderer has created it.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(AlroNia.Forms.Views.CALLELORBodyFontLabel), typeof(AlroNia.Droid.Renderers.CallelorBodyFontLabelRenderer))]
namespace AlroNia.Droid.Renderers
{
    using Android.Graphics;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class CallelorBodyFontLabelRenderer: LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            var label = Control;

            // Android falls back to its default family when no font of this name is installed.
            var font = Typeface.Create("Arial", TypefaceStyle.Normal);

            label.Typeface = font;
        }
    }
}
