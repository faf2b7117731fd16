/*
 * Replaces the renderer for all TextCells so that a cell whose Text is null or empty collapses to
 * nothing. Its view is hidden, emptied of child views and given zero minimum height and padding;
 * cells with text are returned as the base renderer builds them.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.TextCell), typeof(AlroNia.Droid.Renderers.EmptyTextCellRenderer))]
namespace AlroNia.Droid.Renderers
{
    using Android.Content;
    using Android.Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    internal class EmptyTextCellRenderer : TextCellRenderer
    {
        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            // A view collapsed for an empty cell has lost its children, so it is not reused.
            if (convertView != null && convertView.Visibility == ViewStates.Gone)
            {
                convertView = null;
            }

            // The base layout is taken as a ViewGroup so its child views can be removed below.
            var cell = base.GetCellCore(item, convertView, parent, context) as ViewGroup;

            if (string.IsNullOrEmpty((item as TextCell).Text))
            {
                cell.Visibility = ViewStates.Gone;

                // Removing at index 0 until the count reaches zero empties the layout.
                while (cell.ChildCount > 0)
                {
                    cell.RemoveViewAt(0);
                }

                cell.SetMinimumHeight(0);
                cell.SetPadding(0, 0, 0, 0);
            }

            return cell;
        }
    }
}
