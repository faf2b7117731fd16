/*
 * A 50-high settings row with a caption label on the left, a pink right-aligned value label beside
 * it, and an arrow image at the right edge. Text and LocalizationText read and write the two
 * labels.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class CallelorSettingsLocalizationCell: ViewCell
	{
		private readonly CALLELORMainFontLabel _cellLabel;
		private readonly CALLELORMainFontLabel _cellLocalizationLabel;
		public CallelorSettingsLocalizationCell ()
		{
			Height = 50;

			_cellLabel = new CALLELORMainFontLabel {
				YAlign = TextAlignment.Center,
				FontSize = 18
			};

			_cellLocalizationLabel = new CALLELORMainFontLabel {
				YAlign = TextAlignment.Center,
				XAlign = TextAlignment.End,
				FontSize = 18,
				TextColor = Color.FromHex("E90078")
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

			// The two labels split the width equally after the padding, two spacings and the arrow
			// are taken out: (width − 55) / 2 each. On a 320-wide cell each label is 132.5 wide.
			// The caption runs from 15 to 147.5, and the value label runs from 152.5 to 285. That
			// leaves 5 before the arrow at x 290, which is centred vertically at y 15.
			View = new RelativeLayout
				{
					Children = {
						{
							_cellLabel,
							Constraint.Constant (leftContentPadding), 
							Constraint.Constant (0), 
							Constraint.RelativeToParent( p => ((p.Width - (leftContentPadding + xElementSpacing + xElementSpacing + arrowImageWidth + rightContentPadding)) / 2)), 
							Constraint.RelativeToParent(p => p.Height)
						},						
						{
							_cellLocalizationLabel, 
							Constraint.RelativeToView(_cellLabel, (layout, view) => view.Bounds.Right + xElementSpacing), 
							Constraint.Constant (0), 
							Constraint.RelativeToParent(p => ((p.Width - (leftContentPadding + xElementSpacing + xElementSpacing + arrowImageWidth + rightContentPadding)) / 2)), 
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

		public string LocalizationText{ 
			get { return _cellLocalizationLabel.Text; }
			set { _cellLocalizationLabel.Text = value; } 
		}
	}
}
