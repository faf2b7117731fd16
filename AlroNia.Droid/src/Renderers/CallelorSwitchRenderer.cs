/*
 * Recolors the thumb of CallelorSwitch with a state-list drawable: the primary color when checked,
 * the disabled color when not enabled, and the secondary color otherwise.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(AlroNia.Forms.Views.CallelorSwitch), typeof(AlroNia.Droid.Renderers.CallelorSwitchRenderer))]
namespace AlroNia.Droid.Renderers
{
    using Android.Graphics.Drawables;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class CallelorSwitchRenderer: SwitchRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            // Control can be null here, and the drawable is only attached to an existing native
            // switch.
            if (Control != null)
            {
                var primaryColor = Xamarin.Forms.Color.FromHex("E90078").ToAndroid();
                var secondaryColor = Xamarin.Forms.Color.FromHex("808183").ToAndroid();
                var disabledColor = Xamarin.Forms.Color.FromHex("F7F7F7").ToAndroid();
        
                // A StateListDrawable uses the first entry whose states match, so a checked but
                // disabled switch still shows the primary color. The empty state set matches
                // everything and must stay last.
                var drawable = new StateListDrawable();
                drawable.AddState(new[] { Android.Resource.Attribute.StateChecked }, new ColorDrawable(primaryColor));
                // A negated attribute id matches when that state is absent, that is, when the
                // switch is disabled.
                drawable.AddState(new[] { -Android.Resource.Attribute.StateEnabled }, new ColorDrawable(disabledColor));
                drawable.AddState(new int[] { }, new ColorDrawable(secondaryColor));
        
                Control.ThumbDrawable = drawable;
            }
        }
    }
}
