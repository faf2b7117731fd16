/*
 * Renders one row of an activity filter list: a narrow pink divider, a grey label bound to the
 * option's Text, and a check image bound to IsSelected, all placed by a RelativeLayout. Whenever
 * the binding context changes, the layout is rebuilt. This is because the last option is taller
 * and gets bottom padding, which every height constraint subtracts from the parent height. The
 * Text and IsSelected properties set the controls directly instead of going through the bindings.
 */
using Xamarin.Forms;
using System.Linq.Expressions;
using AlroNia.Core.ViewModels;

namespace AlroNia.Forms.Views
{
    public class ActivityFilterViewCell : ViewCell
    {
        private bool _isSelected = false;
        private CALLELORMainFontLabel _cellLabel;
        private Xamarin.Forms.Image _checkIcon;
        private double _bottomContentPadding;
		private ContentView _cellDividerImage;
		private RelativeLayout _cellLayOut;

        public ActivityFilterViewCell()
        {
            // Not every property's Getter/Setter is bound; leave some out as an example of how to do them manually
            Height = 45f;

			_cellLabel = new CALLELORMainFontLabel
            {
                FontSize = 20,
				YAlign = Xamarin.Forms.TextAlignment.Center,
                TextColor = Xamarin.Forms.Color.FromHex("808183"),
            };

            // The lambda is passed as an expression, so the binding path is read from it.
            _cellLabel.SetBinding(Label.TextProperty, (ActivityFilterOption f) => f.Text);

            _checkIcon = new Xamarin.Forms.Image { Source = "callelorFilterCheckImage.png" };

            _checkIcon.SetBinding(Xamarin.Forms.Image.IsVisibleProperty, (ActivityFilterOption o) => o.IsSelected);

			// Cell divider (pink line)
            _cellDividerImage = new ContentView {
                BackgroundColor = Xamarin.Forms.Color.FromHex("E90078"),
            };

			// Design our 'column'
			_cellLayOut = new RelativeLayout();
			LayOutCell(_cellLayOut);

			View = _cellLayOut;
        }

        #region Properties

        public string Text
        {
            get { return _cellLabel.Text; }
            set
            {
                // Text pushed by the binding goes straight to the label and is not upper-cased. A
                // null assigned here throws.
                _cellLabel.Text = value.ToUpper();
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                updateCellUI();
            }
        }

        #endregion

		private void LayOutCell(RelativeLayout cellLayOut)
        {
			// Clearing first lets this run again on each context change without adding the three
			// views twice.
			cellLayOut.Children.Clear();

            var leftContentPadding = 10d;
            var rightContentPadding = 15d;
            var xElementSpacing = 10d;
            var checkIconWidth = 25d;
            var checkIconHeight = 25d;
            var cellDividerWidth = 3d;

			// The divider starts 10 from the left, is 3 wide, and fills the parent height minus
			// the bottom padding.
			cellLayOut.Children.Add(_cellDividerImage,
                Constraint.Constant(leftContentPadding),
                Constraint.Constant(0),
                Constraint.Constant(cellDividerWidth),
				Constraint.RelativeToParent((p) => { return p.Height - _bottomContentPadding; })
                );

			cellLayOut.Children.Add(_cellLabel,
			    Constraint.RelativeToView(_cellDividerImage, (layout, view) => { return view.Bounds.Right + xElementSpacing; }),
				Constraint.Constant(0),
				Constraint.RelativeToParent((p) =>
				{
					// The label width is the parent width less the fixed horizontal budget
					// 10+3+10+10+25+15 = 73. A 320-wide cell gives a 247-wide label starting at x
					// = 23, just right of the divider.
					return p.Width -
                        (
                            leftContentPadding +
                            cellDividerWidth +
                            xElementSpacing +
                            xElementSpacing +
                            checkIconWidth +
                            rightContentPadding
                        );
				}),
				Constraint.RelativeToParent((p) => { return p.Height - _bottomContentPadding; })
			);

			// The icon's right edge stays 15 from the parent's right, and the icon is centred in
			// the height above the padding. For a 65-high last row this gives a top of (65 − 20)/2
			// − 12.5 = 10.
			cellLayOut.Children.Add(_checkIcon,
				Constraint.RelativeToParent((p) => { return p.Width - (checkIconWidth + rightContentPadding); }),
				Constraint.RelativeToParent((p) => { return ((p.Height - _bottomContentPadding) / 2) - (checkIconHeight / 2); }),
                Constraint.Constant(checkIconWidth),
                Constraint.Constant(checkIconHeight)
            );
        }

        /// <summary>
        /// Selected rows turn the label pink and show the check; unselected rows turn it grey and
        /// hide the check.
        /// </summary>
        private void updateCellUI()
        {
            if (IsSelected)
            {
                _cellLabel.TextColor = Xamarin.Forms.Color.FromHex("E90078");
                _checkIcon.IsVisible = true;
            }
            else
            {
                _cellLabel.TextColor = Xamarin.Forms.Color.FromHex("808183");
                _checkIcon.IsVisible = false;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The direct cast throws if the context is not an ActivityFilterOption.
            var filterOption = (ActivityFilterOption)this.BindingContext;

            // A list that lets its rows go sets their context to null.
            if (filterOption == null)
            {
                return;
            }

			// The last option gets a 65-high row, with its bottom 20 left blank below the content.
			// Other rows are 45 high with no padding. The layout is then rebuilt with the new
			// padding.
			if (filterOption.IsLastOption)
			{
				this.Height = 65;
				_bottomContentPadding = 20;
			}
			else
			{
				this.Height = 45;
				_bottomContentPadding = 0;
			}
			LayOutCell(_cellLayOut);

		}


    }
}
