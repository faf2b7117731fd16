/*
 * Draws ActivityFilterViewCell rows with the standard Forms view-cell renderer, then clears each
 * row's background to transparent so that what lies behind the list shows through.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(AlroNia.Forms.Views.ActivityFilterViewCell), typeof(AlroNia.Droid.Renderers.CallelorActivityFilterViewCellRenderer))]
namespace AlroNia.Droid.Renderers
{
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class CallelorActivityFilterViewCellRenderer: ViewCellRenderer
    {
        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            var cell = base.GetCellCore(item, convertView, parent, context);
            // This runs for recycled convertViews as well, so reused rows stay transparent.
            cell.Background = new ColorDrawable(global::Android.Graphics.Color.Transparent);
            return cell;
        }
    }
}
