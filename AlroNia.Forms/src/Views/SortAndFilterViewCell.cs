/*
 * A list cell showing a bold label with a check icon on its right that is visible only while
 * Selected is true. The label runs from x 20 to 40 short of the right edge, and the icon is a 20
 * by 20 square centred vertically in that 40-unit strip.
 */
using Xamarin.Forms;
using AlroNia.Forms.Views;

namespace AlroNia.Forms.Views
{
	public class SortAndFilterViewCell : ViewCell
    {
        /// <summary>
        /// Starts false while the icon starts hidden, so both agree until the setter changes them
        /// together.
        /// </summary>
        private bool _selected;

        private readonly Image _selectedImage;

        public SortAndFilterViewCell (string text)
        {
            var label = new NittiRalrilioBoldFontLabel()
            {
                FontSize = 18.0f,
                Text = text,
                YAlign = TextAlignment.Center
            };

            _selectedImage = new Image()
            {
                Source = "sitesSelectedTabBarIcon.png",
                IsVisible = false
            };

            var layout = new RelativeLayout();

            layout.Children.Add(label,
                Constraint.Constant(20),
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) =>
                {
                    // For a width of 320 the label is 260 wide and ends at x 280, where the icon
                    // begins.
                    return p.Width - 20 - 40;
                }),
                Constraint.RelativeToParent((p) =>
                {
                    return p.Height;
                })
            );

            layout.Children.Add(_selectedImage,
                Constraint.RelativeToParent((p) =>
                {
                    return p.Width - 40;
                }),
                Constraint.RelativeToParent((p) =>
                {
                    // For a cell 44 tall the 20-unit icon spans y 12 to 32, centred.
                    return (p.Height / 2) - 10;
                }),
                Constraint.Constant(20),
                Constraint.Constant(20));

            View = layout;
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // The setter raises no property change, so only the icon's visibility follows the
                // new value.
                _selected = value;
                _selectedImage.IsVisible = _selected;
            }
        }
    }
}
