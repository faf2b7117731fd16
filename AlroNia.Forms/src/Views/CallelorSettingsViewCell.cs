/*
 * A 50-high plain settings row with a vertically centred label on the left and a 20×20 arrow image
 * at the right edge; Text reads and writes the label.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class CallelorSettingsViewCell : ViewCell
	{
		private readonly CALLELORMainFontLabel _cellLabel;

		public CallelorSettingsViewCell ()
		{
			Height = 50;

			_cellLabel = new CALLELORMainFontLabel {
				YAlign = TextAlignment.Center,
				FontSize = 18
			};
			var arrowImage = new Image
			{
				Source = "callelorSettingsCellArrowImage.png",
				Aspect = Aspect.AspectFit
			};

			//Layout
			double leftContentPadding = 15;
			double rightContentPadding = 10;

			double xElementSpacing = 5;

			double arrowImageHeight = 20;
			double arrowImageWidth = 20;

			// The label width is the parent width minus 50 (15+5+20+10), so on a 320-wide cell it
			// spans 15 to 285. The arrow sits at x 290, y 15 in a 50-high row.
			View = new RelativeLayout
				{
					Children = {
						{
							_cellLabel,
							Constraint.Constant (leftContentPadding), 
							Constraint.Constant (0), 
							Constraint.RelativeToParent( p => p.Width - (leftContentPadding + xElementSpacing + arrowImageWidth + rightContentPadding) ), 
							Constraint.RelativeToParent(p => p.Height)
						},
						{
							arrowImage, 
							Constraint.RelativeToParent(p => p.Width - (rightContentPadding + arrowImageWidth)), 
							Constraint.RelativeToParent(p => p.Height / 2 - arrowImageHeight / 2), 
							Constraint.Constant (arrowImageWidth), 
							Constraint.Constant (arrowImageHeight)
						}
					}			
				};
		}

		public string Text{ 
			get{ return _cellLabel.Text; } 
			set{ _cellLabel.Text = value; } 
		}
	}
	
}
