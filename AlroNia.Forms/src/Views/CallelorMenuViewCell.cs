/*
 * A 60-high menu row that shows an icon, loaded from the given file name, with a label to its
 * right, both placed in a RelativeLayout; Text reads and writes the label.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class CallelorMenuViewCell : ViewCell
	{
		private readonly Label _cellLabel;

		public CallelorMenuViewCell(string iconFileName)
		{
			Height = 60;

			// The icon is 30×30, sits 50 from the left and is centred vertically: p.Height / 2 -
			// 15 gives 15 in a 60-high row.
			var iconImage = new Image
			{
				Source = iconFileName
			};

			_cellLabel = new CALLELORMainFontLabel {
				FontSize = 18,
				YAlign = TextAlignment.Center
			};

			//Layout
			double leftContentPadding = 50;
			double rightContentPadding = 20;

			double menuIconWidth = 30;
			double menuIconHeight = 30;

			double xElementSpacing = 10;

			// The label starts 10 past the icon's right edge, at 90. Its width is the parent width
			// minus 110 (50+30+10+20), so on a 320-wide cell it spans 90 to 300 and leaves the 20
			// right padding free.
			View = new RelativeLayout
			{
				Children = {
					{
						iconImage,
						Constraint.Constant (leftContentPadding),
						Constraint.RelativeToParent (p => p.Height / 2 - menuIconHeight / 2),
						Constraint.Constant (menuIconWidth),
						Constraint.Constant (menuIconHeight)
					},
					{
						_cellLabel,
						Constraint.RelativeToView (iconImage, (layout, view) => view.Bounds.Right + xElementSpacing),
						Constraint.Constant (0),
						Constraint.RelativeToParent (p => p.Width - (leftContentPadding + menuIconWidth + xElementSpacing + rightContentPadding)),
						Constraint.RelativeToParent (p => p.Height)
					}
				}
			};
		}

		public string Text {
			get{ return _cellLabel.Text; }
			set{ _cellLabel.Text = value; }
		}
	}
}
