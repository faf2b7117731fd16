/*
 * A 50-high selectable row with an upper-cased grey label on the left and a hidden check icon on
 * the right. The constructor argument can add a 2-unit separator line at the top or bottom edge.
 * Tapping the cell shows the check and turns the label pink. No code here hides the check or
 * restores the colour afterwards.
 */
using System;
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	
	public class CallelorSelectPersonaViewCell: ViewCell
	{
		/// <summary>
		/// None adds no separator; Top and Bottom choose which edge the line is pinned to.
		/// </summary>
		public enum LineSeparatorStyle
		{
			None,
			Top,
			Bottom
		}

		//Controls
		private CALLELORMainFontLabel _cellLabel;
		private Image _checkIcon;

		public CallelorSelectPersonaViewCell(LineSeparatorStyle lineSeparatorStyle)
		{
			//Height
			Height = 50;

			//UI ViewCell components
			_cellLabel = new CALLELORMainFontLabel {
				FontSize = 22,
				YAlign = TextAlignment.Center,
				TextColor = Color.FromHex ("808183")
			};

			ContentView lineSeparator = new ContentView {
				BackgroundColor = Color.FromHex ("CED1D1")
			};

			//Contents
			_checkIcon = new Image
			{
				Source = "callelorFilterCheckImage.png",
				IsVisible = false
			};

			//Layout
			double leftContentPadding = 15;
			double rightContentPadding = 15;

			double xElementSpacing = 5;

			double checkIconWidth = 25;
			double checkIconHeight = 25;

			double separatorHeight = 2;

			// The label width is the parent width minus 60 (15+5+25+15), which keeps room for the
			// check icon; a 320-wide cell gives 260.
			View = new RelativeLayout
			{
				Children = {
					{
						_cellLabel,
						Constraint.Constant (leftContentPadding), 
						Constraint.Constant (0), 
						Constraint.RelativeToParent( p => p.Width - (leftContentPadding + xElementSpacing + checkIconWidth + rightContentPadding) ), 
						Constraint.RelativeToParent(p => p.Height)
					}
				}
			};


			// The separator is inset 15 on each side, so it is 30 narrower than the cell. It sits
			// at y 0 for Top, or at height minus 2 for Bottom, which is 48 in a 50-high cell.
			if(lineSeparatorStyle == LineSeparatorStyle.Top)
			{
				((RelativeLayout)View).Children.Add(lineSeparator,
					Constraint.Constant (leftContentPadding),
					Constraint.Constant (0),
					Constraint.RelativeToParent(p => p.Width - (leftContentPadding + rightContentPadding)),
					Constraint.Constant(separatorHeight));
			}
			else if(lineSeparatorStyle == LineSeparatorStyle.Bottom)
			{
				((RelativeLayout)View).Children.Add(lineSeparator,
					Constraint.Constant (leftContentPadding),
					Constraint.RelativeToParent(p => p.Height - separatorHeight),
					Constraint.RelativeToParent(p => p.Width - (leftContentPadding + rightContentPadding)),
					Constraint.Constant(separatorHeight));
			}

			((RelativeLayout)View).Children.Add(_checkIcon,
				Constraint.RelativeToParent(p => p.Width - (checkIconWidth + rightContentPadding)),
				Constraint.RelativeToParent(p => p.Height / 2 - checkIconHeight / 2),
				Constraint.Constant (checkIconWidth), 
				Constraint.Constant (checkIconHeight));
		}

		public string Text{ 
			get{ return _cellLabel.Text; } 
			set{ 
				// The value is upper-cased before it is stored, so the getter returns the
				// upper-cased form; a null value throws here.
				_cellLabel.Text = value.ToUpper();
			} 
		}

		public Color TextColor{
			get{ return _cellLabel.TextColor; }
			set{ _cellLabel.TextColor = value; }
		}

		/// <summary>
		/// Runs the base tap handling first, then shows the check and sets the highlight colour,
		/// which replaces any TextColor set earlier.
		/// </summary>
		protected override void OnTapped ()
		{
			base.OnTapped ();
			_checkIcon.IsVisible = true;
			_cellLabel.TextColor = Color.FromHex ("E90078");
		}
	}
}
