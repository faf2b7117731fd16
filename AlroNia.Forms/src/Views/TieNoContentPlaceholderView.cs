/*
 * Builds a placeholder panel: a patterned background image stretched over the whole view, with a
 * bold 18-point title label inset by fixed padding on every side. Both children sit in a
 * RelativeLayout whose constraints follow the parent's size.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class TieNoContentPlaceholderView  : ContentView
    {
        public TieNoContentPlaceholderView()
        {
            var backgroundImage = new Image()
            {
                Source = "whitePatternBackgroundImage.png"
            };

            var titleLabel = new NittiRalrilioBoldFontLabel(){
                FontSize = 18.0f
            };

            var rootView = new RelativeLayout();

            // Doubles captured by the constraint lambdas below, so changing one shifts the label's
            // position and size together.
            double leftContentPadding = 20.0f;
            double rightContentPadding = 20.0f;
            double bottomContentPadding = 20.0f;
            double topContentPadding = 20.0f;

            rootView.Children.Add(backgroundImage,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) => {
                    return p.Width;
                }),
                Constraint.RelativeToParent((p) => {
                    return p.Height;
                })
             );

             rootView.Children.Add(titleLabel,
                Constraint.RelativeToParent((p) => {
                    // The parent's Bounds origin is added to the padding; with the layout at (0,
                    // 0) the label starts at (20, 20).
                    return p.Bounds.Left + leftContentPadding;
                }),
                Constraint.RelativeToParent((p) => {
                    return p.Bounds.Top + topContentPadding;
                }),
                Constraint.RelativeToParent((p) => {
                    // For a 320 by 480 parent the label is 280 by 440, leaving 20 units free on
                    // all four sides.
                    return p.Width - (leftContentPadding + rightContentPadding);
                }),
                Constraint.RelativeToParent((p) => {
                    return p.Height - (topContentPadding + bottomContentPadding);
                })
             );

            Content = rootView;
        }
    }
}
