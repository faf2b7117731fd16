/*
 * Builds a 35-unit-high section row for an ActivityFilterSection: a thin pink vertical bar, then a
 * black label bound to the section's Title. The Text property also lets code set that label
 * directly.
 */
using System;
using XLabs.Forms.Controls;
using AlroNia.Core.ViewModels;
using Xamarin.Forms;
using AlroNia.Core.Helpers;

namespace AlroNia.Forms.Views
{
	public class CallelorActivityFilterSectionViewCell : ViewCell
	{
		readonly CALLELORMainFontLabel _cellLabel;

		public CallelorActivityFilterSectionViewCell ()
		{
			Height = 35;

			_cellLabel = new CALLELORMainFontLabel {
				FontSize = 18,
				YAlign = TextAlignment.Start,
				TextColor = Color.Black
			};

			_cellLabel.SetBinding (Label.TextProperty, (ActivityFilterSection s) => s.Title);


			var pinkDividerView = new ContentView () {
				BackgroundColor = Color.FromHex ("E90078")
			};

			var cellLayout = new RelativeLayout ();

			const double leftContentPadding = 10;
			const double rightContentPadding = 15;
			const double xElementSpacing = 10;
			const double cellDividerWidth = 3;

			cellLayout.Children.Add (
				pinkDividerView,
				Constraint.Constant (leftContentPadding),
				Constraint.Constant (0),
				Constraint.Constant (cellDividerWidth),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Height;
				}));

			// The label starts 10 past the bar's right edge (10 + 3 + 10 = 23). Its width
			// subtracts 10 + 3 + 10 + 15 = 38, so it stops 15 short of the cell's right edge.
			cellLayout.Children.Add (
				_cellLabel,
				Constraint.RelativeToView (pinkDividerView,
					(layout, view) => {
						return view.Bounds.Right + xElementSpacing;
					}),
				Constraint.Constant(0),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Width-(leftContentPadding+cellDividerWidth+xElementSpacing+rightContentPadding);
				}),

				Constraint.RelativeToParent((RelativeLayout p) => {
					return p.Height;
				})
			);

			View = cellLayout;
		}

		/// <summary>
		/// Only values assigned through this property are uppercased, e.g. "Morning" becomes
		/// "MORNING"; the Title binding writes the label without this step.
		/// </summary>
		public string Text {
			get { return _cellLabel.Text;}
			set {
				_cellLabel.Text = value.ToUpper ();
			}
		}
	}
}
