/*
 * Builds a 30-unit-high list header row for an ActivitiesGroup. A light gray background fills the
 * cell, and a label bound to the group's name and color sits on top of it.
 */
using AlroNia.Core.Helpers;
using AlroNia.Core.ViewModels;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace AlroNia.Forms.Views
{
	public class CallelorActivitiesHeaderViewCell : ViewCell
	{

		public CallelorActivitiesHeaderViewCell ()
		{
			Height = 30;

			var categoryLabel = new CALLELORMainFontLabel () {
				FontSize = 12,
				YAlign = TextAlignment.Center,
			};
			categoryLabel.SetBinding (Label.TextProperty, (ActivitiesGroup g) => g.Name);
			categoryLabel.SetBinding (Label.TextColorProperty, (ActivitiesGroup g) => (object)g.Color);

			var layout = new RelativeLayout ();


			// Added first, so the label added after it is drawn above the background.
			layout.Children.Add (new ContentView {
				BackgroundColor = Color.FromHex("F7F7F7")
			}, Constraint.Constant(0), Constraint.Constant(0),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Width;
				}),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Height;
				}));
			

			// The label is inset 20 on each side (x 20, width minus 40) and centred vertically: a
			// top of 12.5% and a height of 75% leave 12.5% below, e.g. 3.75, 22.5 and 3.75 in a
			// 30-high cell.
			layout.Children.Add (
				categoryLabel,

				Constraint.Constant(20),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Height*0.125;
				}),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Width-40;
				}),

				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Height*0.75;
				})
			);


			View = layout;
		}
	}
}
