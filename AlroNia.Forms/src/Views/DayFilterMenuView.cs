/*
 * Draws a horizontal strip of day buttons, one per day from StartDate to EndDate, and tracks at
 * most one selected day. A tap on a DayFilterSelectionView flips its own highlight and raises
 * Clicked. The menu's handler then moves the tracked button, sets SelectedDate, stores it in
 * Settings.SelectedActivityDateFilter and runs FilterCommand with that day. Any assignment to
 * SelectedDate re-highlights the button whose date equals it, and a default DateTime stands for no
 * selection.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using AlroNia.Core;
using AlroNia.Core.Helpers;
using AlroNia.Core.Managers;
using AlroNia.Core.ViewModels;
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
	public class DayFilterMenuView : ContentView
	{
		public static readonly BindableProperty StartDateProperty = BindableProperty.Create((DayFilterMenuView menu) => menu.StartDate, default(DateTime), BindingMode.OneWay);
		public static readonly BindableProperty EndDateProperty = BindableProperty.Create((DayFilterMenuView menu) => menu.EndDate, default(DateTime), BindingMode.OneWay);
		public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create((DayFilterMenuView menu) => menu.SelectedDate, default(DateTime), BindingMode.OneWay);
		readonly RelativeLayout _menuRelativeLayOut;
		/// <summary>
		/// The highlighted button, or null when no day is selected; the tap handler compares
		/// against it to choose between selecting and clearing.
		/// </summary>
		DayFilterSelectionView _selectedDayFilterSelectionView;

		public DayFilterMenuView (DateTime startDateTime, DateTime endDateTime, DateTime selectedDateTime)
		{
			_menuRelativeLayOut = new RelativeLayout ();
			Content = _menuRelativeLayOut;
			// Both dates must be set before setUpFilter, which reads them to count and date the
			// buttons.
			StartDate = startDateTime;
			EndDate = endDateTime;
			BackgroundColor = Color.White;
			setUpFilter ();
			// Set once the buttons exist, so the matching one is highlighted.
			SelectedDate = selectedDateTime;

		}

		public ICommand FilterCommand { get; set; }

		public DateTime StartDate {
			get { return (DateTime) GetValue(StartDateProperty);}
			set { SetValue(StartDateProperty, value); }
		}

		public DateTime EndDate {
			get { return (DateTime) GetValue(EndDateProperty);}
			set { SetValue(EndDateProperty, value); }
		}

		public DateTime SelectedDate {
			get { return (DateTime) GetValue(SelectedDateProperty);}
			set { SetValue(SelectedDateProperty, value); }
		}

		/// <summary>
		/// Unlike a tap, this writes neither Settings nor runs FilterCommand; resetting
		/// SelectedDate makes updateSelectedDayFilterView drop every highlight.
		/// </summary>
		public void ClearSelection()
		{
			if (_selectedDayFilterSelectionView != null) {
				_selectedDayFilterSelectionView.IsSelected = false;
			}
			_selectedDayFilterSelectionView = null;
			SelectedDate = new DateTime ();

		}
		/// <summary>
		/// Rebuilds each button's labels so they follow the current Settings.SelectedCulture and
		/// today's date; the selection is unchanged.
		/// </summary>
		public void RefreshUI()
		{
			foreach (var view in _menuRelativeLayOut.Children) {
				var menuItem = (DayFilterSelectionView)view;
				menuItem.RefreshUI ();
			}
		}
		void setUpFilter()
		{
			_menuRelativeLayOut.Children.Clear ();
			// Both ends are counted: a start on Monday and an end on Wednesday at the same time
			// give 2 + 1 = 3 buttons, each a third of the width.
			var numberOfDays = (EndDate - StartDate).TotalDays + 1;
			DayFilterSelectionView previousChild = null;
			var date = StartDate;
			for (var i = 0; i < numberOfDays; i++) {
				var dayFilterMenuItem = new DayFilterSelectionView (date);
				// This runs after the button's own handler has flipped its IsSelected. With A
				// highlighted, tapping B unhighlights A and tracks B; tapping B again clears the
				// tracking and passes the default DateTime on.
				dayFilterMenuItem.Clicked += (sender, args) => {
					var dayFilterSelectionView = ((DayFilterSelectionView)sender);
					if (_selectedDayFilterSelectionView != null) {
						_selectedDayFilterSelectionView.IsSelected = false;

					}
					if (_selectedDayFilterSelectionView == dayFilterMenuItem) {
						_selectedDayFilterSelectionView = null;
					} else {
						dayFilterSelectionView.IsSelected = true;
						_selectedDayFilterSelectionView = dayFilterSelectionView;
					}
					var selectedDay= _selectedDayFilterSelectionView == null ? new DateTime() : _selectedDayFilterSelectionView.DateTime;
					// Setting SelectedDate reaches updateSelectedDayFilterView through
					// OnPropertyChanged, which re-derives all highlights from the date.
					SelectedDate = selectedDay;
					Core.Helpers.Settings.SelectedActivityDateFilter = SelectedDate;

					if (FilterCommand != null) {
						FilterCommand.Execute (selectedDay);
					}
				};
				// The first button is pinned to the left edge, and each later one starts at its
				// predecessor's right edge, so the buttons form one row.
				if (i == 0) {
					_menuRelativeLayOut.Children.Add (
						dayFilterMenuItem,
						Constraint.Constant (0),
						Constraint.Constant (0),
						Constraint.RelativeToParent ((RelativeLayout p) => {
							return p.Width / numberOfDays;
						}),
						Constraint.RelativeToParent ((RelativeLayout p) => {
							return p.Height;
						})
					);

				} else {
					_menuRelativeLayOut.Children.Add (
						dayFilterMenuItem,
						Constraint.RelativeToView (previousChild,
							(layout, view) => {
								return view.Bounds.Right;
							}),
						Constraint.Constant (0),
						Constraint.RelativeToParent ((RelativeLayout p) => {
							return p.Width / numberOfDays;
						}),
						Constraint.RelativeToParent ((RelativeLayout p) => {
							return p.Height;
						})
					);

				}
				previousChild = dayFilterMenuItem;
				date = date.AddDays (1);
			}
		}
		/// <summary>
		/// Only SelectedDate is handled, so outside assignments or bindings also move the
		/// highlight.
		/// </summary>
		protected override void OnPropertyChanged (string propertyName)
		{
			base.OnPropertyChanged (propertyName);
			if (propertyName == SelectedDateProperty.PropertyName) {
				updateSelectedDayFilterView();
			}
		}
		void updateSelectedDayFilterView()
		{
			// The highlighted button is also the tracked one, so tapping it clears the filter.
			_selectedDayFilterSelectionView = null;
			foreach (var view in _menuRelativeLayOut.Children) {
				var dateFilterView = (DayFilterSelectionView)view;
				// Dates compare exactly, time of day included; a default DateTime matches a button
				// only if one carries that exact value, so otherwise nothing stays highlighted.
				dateFilterView.IsSelected = dateFilterView.DateTime == SelectedDate;
				if (dateFilterView.IsSelected) {
					_selectedDayFilterSelectionView = dateFilterView;
				}
			}

		}
	}
	/// <summary>
	/// One day button: the weekday abbreviation above, the day/month or today text below, and a
	/// transparent tapper over both.
	/// </summary>
	public class DayFilterSelectionView : ContentView
	{
		/// <summary>
		/// Raised after each tap, once IsSelected has already been flipped; DayFilterMenuView uses
		/// it to manage the shared selection.
		/// </summary>
		public EventHandler Clicked;
		readonly Label _dayLabel;
		readonly  Label _dateLabel;
		bool _isSelected;
		public readonly DateTime DateTime;
		public DayFilterSelectionView(DateTime dateTime)
		{
			DateTime = dateTime;
			Padding = new Thickness (0);
			_dayLabel = new CALLELORMainFontLabel () {
				Text = dateTime.ToString ("ddd",new CultureInfo(Core.Helpers.Settings.SelectedCulture)).ToUpper(),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				FontSize = 17,
				XAlign = TextAlignment.Center,
				YAlign = TextAlignment.Center
			};
			// Shows the today resource string for the current date, otherwise day/month without
			// padding, e.g. 5 March gives "5/3".
			_dateLabel = new CALLELORMainFontLabel () {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				FontSize=10,
				XAlign = TextAlignment.Center,
				YAlign = TextAlignment.Start,
				Text = dateTime.Date == DateTime.Now.Date ? AppResources.DayFilterSelectionViewTodayString :  string.Format ("{0}/{1}", dateTime.Day, dateTime.Month)
			};

			var viewTapper = new ContentView ();
			var tapGestureRecognizer = new TapGestureRecognizer {
				NumberOfTapsRequired = 1
			};
				
			tapGestureRecognizer.Tapped += ViewTapperOnTapped;
			viewTapper.GestureRecognizers.Add (tapGestureRecognizer);

			var topLayout = new RelativeLayout ();

			// The day label spans 12.5% to 62.5% of the height and the date label 55% to 80%, so
			// the two overlap slightly.
			topLayout.Children.Add (
				_dayLabel,
				Constraint.Constant(0),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Height*0.125;
				}),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Width;
				}),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Height*0.5;
				})
			);

			topLayout.Children.Add (
				_dateLabel,
				Constraint.Constant(0),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Height*0.55;
				}),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Width;
				}),
				Constraint.RelativeToParent ((RelativeLayout p) => {
					return p.Height*0.25;
				})
			);

			// Added last, so it lies above both labels and catches taps anywhere in the cell.
			topLayout.Children.Add(
				viewTapper,
				Constraint.Constant(0),
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) => {
					return parent.Width;
				}),
				Constraint.RelativeToParent((parent) => {
					return parent.Height;
				})
			);

			Content = topLayout;
			updateSelectedState ();
		}

		public bool IsSelected {
			get{ return _isSelected;}
			set { _isSelected = value;
				updateSelectedState ();}
		}

		public void RefreshUI()
		{
			_dayLabel.Text = DateTime.ToString ("ddd",new CultureInfo(Core.Helpers.Settings.SelectedCulture)).ToUpper();
			_dateLabel.Text = DateTime.Date == DateTime.Now.Date ? AppResources.DayFilterSelectionViewTodayString :  string.Format ("{0}/{1}", DateTime.Day, DateTime.Month);
		}
		void updateSelectedState()
		{
			if (IsSelected) {
				_dateLabel.TextColor = Color.FromHex ("E90078");
				_dayLabel.TextColor = Color.FromHex ("E90078");
			} else {
				_dateLabel.TextColor = Color.FromHex ("808183");
				_dayLabel.TextColor = Color.FromHex ("808183");
			}
		}
		/// <summary>
		/// IsSelected is flipped before notifying, so Clicked handlers see the new state and may
		/// override it; the final updateSelectedState recolors to whatever state they leave.
		/// </summary>
		void ViewTapperOnTapped (object sender, EventArgs eventArgs)
		{
			IsSelected = !IsSelected;
			if (Clicked != null) {
				Clicked(this,eventArgs);
			}
			updateSelectedState ();
		}
	}
}
