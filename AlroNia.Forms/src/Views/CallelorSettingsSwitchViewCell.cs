/*
 * A 50-high settings row that pairs a label with a CallelorSwitch on the right. The switch's
 * Toggled events are passed on through OnChanged, and On reads or sets the toggle state.
 */
using System;
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class CallelorSettingsSwitchViewCell : ViewCell
	{
		private readonly Switch _switch;
		private CALLELORMainFontLabel _cellLabel;

		/// <summary>
		/// Passes on the inner switch's Toggled event with the switch as sender; nothing is raised
		/// when no handler is attached.
		/// </summary>
		public event EventHandler<ToggledEventArgs> OnChanged;

		public CallelorSettingsSwitchViewCell ()
		{
			Height = 50;

			_cellLabel = new CALLELORMainFontLabel {
				YAlign = TextAlignment.Center,
				FontSize = 18,
			};

			_switch = new CallelorSwitch();
			_switch.Toggled += (sender, args) => { if (OnChanged != null) OnChanged (sender, args); };

			//Layout
			double leftContentPadding = 15;
			double rightContentPadding = 10;

			double xElementSpacing = 5;

			// The switch is 51×31 on iOS, 100×50 on Android and 0 on Windows Phone. The label
			// width subtracts it, e.g. 320 − (15+5+51+10) = 239 on iOS. switchHeight / 2 is
			// integer division, so a 31-high switch is raised by 15.
			int switchHeight = Device.OnPlatform<int>(31, 50, 0);
			int switchWidth = Device.OnPlatform<int>(51, 100, 0);

			View = new RelativeLayout
				{
					Children = {
						{
							_cellLabel,
							Constraint.Constant (leftContentPadding), 
							Constraint.Constant (0), 
							Constraint.RelativeToParent( p => p.Width - (leftContentPadding + xElementSpacing + switchWidth + rightContentPadding) ), 
							Constraint.RelativeToParent(p => p.Height)
						},
						{
							_switch, 
							Constraint.RelativeToParent(p => p.Bounds.Right - (switchWidth + rightContentPadding)), 
							Constraint.RelativeToParent(p => p.Bounds.Center.Y - switchHeight / 2), 
							Constraint.Constant (switchWidth), 
							Constraint.Constant (switchHeight)
						}
					}			
				};
		}

		public string Text{ 
			get{ return _cellLabel.Text; } 
			set{ _cellLabel.Text = value; } 
		}

		public bool On {
			get { return _switch.IsToggled; }
			set { _switch.IsToggled = value; }
		}
	}
	
}
