/*
 * Gives each CALLELORMainFontLabel a normal-style Verdana typeface, set on the native TextView
 * after the base renderer has created it.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(AlroNia.Forms.Views.CALLELORMainFontLabel), typeof(AlroNia.Droid.Renderers.CallelorMainFontLabelRenderer))]
namespace AlroNia.Droid.Renderers
{
    using Android.Graphics;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class CallelorMainFontLabelRenderer: LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            var label = Control;

            // Android falls back to its default family when no font of this name is installed.
            var font = Typeface.Create("Verdana", TypefaceStyle.Normal);

            label.Typeface = font;
        }
    }
}
