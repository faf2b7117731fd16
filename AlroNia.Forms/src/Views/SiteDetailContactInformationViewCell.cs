/*
 * Builds a 50-high cell showing a 25×25 icon beside a size 17 label, placed with a relative
 * layout.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class SiteDetailContactInformationViewCell : ViewCell
	{
		public SiteDetailContactInformationViewCell(
			string text,
			string iconFileName)
		{

			Height = 50;

			var icon = new Image
			{
				HeightRequest = 25,
				WidthRequest = 25,
				Source = ImageSource.FromFile(iconFileName),
			};

			var label = new NittiRalrilioLightFontLabel
			{
				Text = text,
				FontSize = 17
			};
			
			var contentLayout = new RelativeLayout();
			// The icon sits 15 from the left, centred by subtracting half its height (12.5). The
			// label starts 10 past the icon and is 60 narrower than the cell.
			contentLayout.Children.Add(
				icon,
				Constraint.RelativeToParent(p => p.Bounds.Left + 15),
				Constraint.RelativeToParent(p => p.Bounds.Center.Y - (25 / 2.0)),
				Constraint.Constant(25),
				Constraint.Constant(25));

			contentLayout.Children.Add(
				label,
				Constraint.RelativeToView(icon, (layout, view1) => view1.Bounds.Right + 10),
				Constraint.RelativeToParent(p => p.Bounds.Center.Y - 10),
				Constraint.RelativeToParent(p => p.Width - 60),
				null);
			
			View = contentLayout;
		}
	}
}
