/*
 * Settings row 50 units high with a 25×25 icon, loaded from the given file name, and a bold text
 * label to its right. Both are positioned in a relative layout.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
    public class SettingsImageCell : ViewCell
    {
        #region constructor
        public SettingsImageCell(string text, string iconFileName)
        {
            Height = 50;

            var icon = new Image { HeightRequest = 25, WidthRequest = 25 };
            icon.Source = ImageSource.FromFile(iconFileName);

            var textLabel = new NittiRalrilioBoldFontLabel { Text = text, FontSize = 18 };

            var layout = new RelativeLayout();

            // The icon is 15 in from the left; subtracting 12.5 (half its height) centres it
            // vertically.
            layout.Children.Add(icon, Constraint.RelativeToParent(p => p.Bounds.Left + 15), Constraint.RelativeToParent(p => p.Bounds.Center.Y - 12.5), Constraint.Constant(25), Constraint.Constant(25));
            // The text starts 10 right of the icon and is 60 narrower than the row; at width 320
            // it spans x 50 to 310. The null height lets the label size itself.
            layout.Children.Add(textLabel, Constraint.RelativeToView(icon, (p, v) => v.Bounds.Right + 10), Constraint.RelativeToParent(p => p.Bounds.Center.Y - 10), Constraint.RelativeToParent(p => p.Width - 60), null);

            View = layout;
        }
        #endregion constructor
    }
}
