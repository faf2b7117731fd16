/*
 * A settings header cell with a full-size background image, a centred 180×39 logo 35 units from
 * the top, and a centred black label under the logo. The label's text can only be set, through
 * HeaderText.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class CallelorSettingsHeaderViewCell : ViewCell
	{
		private readonly CALLELORBodyFontLabel _headerLabel;

		public CallelorSettingsHeaderViewCell ()
		{
			// Device.OnPlatform picks 240 on iOS and Android and 0 on Windows Phone, so the header
			// has no height there.
			Height = Device.OnPlatform<int>(240, 240, 0);

			var headerBackgroundImage = new Image {
				Aspect = Aspect.AspectFill,
				Source = "callelorSettingsHeaderBackgroundImage.png"

			};
			var headerCALLELORImage = new Image {
				Aspect = Aspect.Fill,
				Source = ImageSource.FromFile("callelorSettingsHeaderCALLELORImage.png")
			};

			_headerLabel = new CALLELORBodyFontLabel {
				TextColor = Color.Black,
				FontSize = 18,
				XAlign = TextAlignment.Center
			};

			//Layout
			double leftContentPadding = 20;
			double rightContentPadding = 20;

			double headerLogoWidth = 180;
			double headerLogoHeight = 39;

			// The logo's x is half the width minus 90, which centres it: on a 320-wide cell it
			// spans 70 to 250. The label starts 10 below the logo's bottom (half of
			// rightContentPadding), at 84.
			View = new RelativeLayout {
				Children = {
					{headerBackgroundImage,
						Constraint.Constant(0),
						Constraint.Constant(0),
						Constraint.RelativeToParent(p => p.Width),
						Constraint.RelativeToParent(p => p.Height)	
					},
					{headerCALLELORImage,
						Constraint.RelativeToParent(p => p.Bounds.Width / 2 - 0.5 * headerLogoWidth),
						Constraint.RelativeToParent(p => p.Bounds.Top + 35),
						Constraint.Constant(headerLogoWidth),
						Constraint.Constant(headerLogoHeight)
					},
					{_headerLabel,
						Constraint.RelativeToParent(p => p.Bounds.Left + leftContentPadding),
						Constraint.RelativeToView(headerCALLELORImage,(layout, view1) => view1.Bounds.Bottom + rightContentPadding/2 ),
						Constraint.RelativeToParent(p => p.Width - 30),
						Constraint.RelativeToParent(p => p.Height - 30)
					},										
				}
			};
		}

		public string HeaderText { set { _headerLabel.Text = value; } }
	}
}
