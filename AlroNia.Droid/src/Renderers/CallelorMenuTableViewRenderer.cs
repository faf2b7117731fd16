/*
 * Changes the row dividers of CallelorMenuTableView on the native list view that the base
 * TableView renderer creates, setting their height to zero and their drawable to white.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(AlroNia.Forms.Views.CallelorMenuTableView), typeof(AlroNia.Droid.Renderers.CallelorMenuTableViewRenderer))]
namespace AlroNia.Droid.Renderers
{
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Widget;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class CallelorMenuTableViewRenderer : TableViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
        {
            base.OnElementChanged(e);

            // Control can be null at this point, and both divider settings need the native list
            // view.
            if (Control == null)
            {
                return;
            }

            var listView = Control;
            listView.DividerHeight = 0;
            listView.Divider = new ColorDrawable(global::Android.Graphics.Color.White);
        }
    }
}
