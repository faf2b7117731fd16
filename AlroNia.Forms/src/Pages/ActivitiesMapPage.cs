/*
 * Shows activities as pins on a map, with a day filter strip above it and, on iOS, a button that
 * zooms to the user's location. The view model owns the pin list and the filtering. The
 * constructor hands it a reload command, and each time the view model runs that command the page
 * clears and re-adds the pins. Pin taps and pin detail commands both lead to showActivityDetail,
 * which pushes a detail page. The day strip and the modal filter page share the view model's
 * FilterCommand.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Geolocator.Plugin;
using AlroNia.Core;
using AlroNia.Core.Data;
using AlroNia.Core.Helpers;
using AlroNia.Core.Managers;
using AlroNia.Core.Services;
using AlroNia.Core.ViewModels;
using AlroNia.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace AlroNia.Forms.Pages
{
	public class ActivitiesMapPage : CallelorContentPage
	{
		/// <summary>
		/// Raised by the list toolbar item so a host can switch to a list view. Nothing happens
		/// when no handler is attached.
		/// </summary>
		public EventHandler SwitchToListTapped;

	    private readonly ActivitiesMapViewModel _activitiesMapViewModel;
	    private readonly ActivitiesManager _activitiesManager;
	    private readonly IDialogService _dialogService;
        private readonly Command _detailCommand;
	    private readonly CallelorMap _map;
		private readonly DayFilterMenuView _dayFilterMenuView;

	    public ActivitiesMapPage(ActivitiesMapViewModel activitiesMapViewModel,
            ActivitiesManager activitiesManager, IDialogService dialogService)
		{
	        _activitiesMapViewModel = activitiesMapViewModel;
	        _activitiesManager = activitiesManager;
	        _dialogService = dialogService;

            // Set before loading starts at the end of the constructor, so a reload the view model
            // triggers already has a target.
            _activitiesMapViewModel.ReloadMapCommand = new Command(addActivitiesToMap);

            // This one command instance is handed to every pin in addActivityToMap.
            _detailCommand = new Command<Activity>(async a => await showActivityDetail(a));

			// Toolbar Items
			var filterToolbarItem = new ToolbarItem
			{
				Icon = new FileImageSource {File = "activityFilterButtonIcon.png"},
			};
			filterToolbarItem.Clicked += FilterToolbarItemOnClicked;
			var switchToListToolbarItem = new ToolbarItem
			{
				Icon = new FileImageSource {File = "activityShowListButtonIcon.png"},
			};
			switchToListToolbarItem.Clicked += (sender, args) =>
			{
				if (SwitchToListTapped != null)
					SwitchToListTapped (this, args);
			};
			ToolbarItems.Add (switchToListToolbarItem);
			ToolbarItems.Add (filterToolbarItem);



			// DayFilterMenu
			var startDate = new DateTime (2015, 5, 31);
			var endDate = new DateTime (2015, 6, 6);
			_dayFilterMenuView = new DayFilterMenuView (startDate, endDate, DateTime.Now) {
				HeightRequest = 55,
				FilterCommand = _activitiesMapViewModel.FilterCommand,
				SelectedDate = Settings.SelectedActivityDateFilter
			};
			// The map opens on the view model's default span.
			_map = new CallelorMap (_activitiesMapViewModel.DefaultZoomToMapSpan) {
				IsShowingUser = true,
			};
			// Pin tap event
			_map.PinTapped = new Command<string>(async t => {

				// The map passes a string that identifies the tapped pin. A lookup that returns
				// null is ignored.
				var pinActivity = _activitiesMapViewModel.GetActivityMapPin(t);

				if(pinActivity != null)
					await showActivityDetail(pinActivity.Activity);

			});

			var relLayout = new RelativeLayout();
			// The strip fills the top 55 units. The map starts at y 55 and takes the rest of the
			// height, so with a parent height of 600 the map is 545 high.
			relLayout.Children.Add(
				_dayFilterMenuView, Constraint.Constant(0), Constraint.Constant(0), 
				Constraint.RelativeToParent(p => p.Width), Constraint.Constant(55)
			);
			relLayout.Children.Add(
				_map, 
				Constraint.Constant(0), Constraint.Constant(55), 
				Constraint.RelativeToParent(p => p.Width), Constraint.RelativeToParent(p => p.Height - 55)
			);

			// iOS
			if (Device.OS == TargetPlatform.iOS) {
				var locationButton = new Button { Image = (FileImageSource)ImageSource.FromFile("callelorZoomToCurrentLocationButtonImage") };
				locationButton.Clicked += async (sender, args) => await zoomToCurrentLocation();
				// The button is 55 by 50 and sits 65 units in from the right and bottom edges, so
				// with a width of 400 its left edge is at 335. RaiseChild keeps it above the map,
				// which was added earlier.
				relLayout.Children.Add(
					locationButton,
					Constraint.RelativeToParent(p => p.Width - 65), Constraint.RelativeToParent(p => p.Height - 65), 
					Constraint.Constant(55), Constraint.Constant(50)
				);
				relLayout.RaiseChild (locationButton);
			}

			Content = relLayout;

			// Not awaited, so the constructor returns while local activities are still loading.
			loadActivitiesOnMap ();
		}

	    private void addActivitiesToMap()
	    {
            // Clearing first makes each reload replace the pins instead of duplicating them.
            _map.Pins.Clear();
            foreach (var a in _activitiesMapViewModel.ActivityMapPins)
            {
                addActivityToMap(a);
            }
            
        }

        public override void RefreshUI()
		{
			Title = AppResources.CALLELORActivitiesListAndMapPageTitle; 
			_dayFilterMenuView.RefreshUI ();
			_dayFilterMenuView.SelectedDate = Settings.SelectedActivityDateFilter;

		    // Runs after the strip has taken the stored date, so the view model filters against
		    // the current setting.
		    _activitiesMapViewModel.FilterActivitiesIfNeeded();
        }

        private async Task loadActivitiesOnMap()
        {
            await _activitiesMapViewModel.LoadLocalActivities();
        }

        private void addActivityToMap(ActivityMapPin activityToAdd)
		{
		    var mapPin = activityToAdd.MapPin;
            // Activities without a MapPin are skipped, so the map can show fewer pins than
            // ActivityMapPins holds.
            if (mapPin != null)
            {
                activityToAdd.DetailCommand = _detailCommand;
                _map.Pins.Add(mapPin);
            }
		}

        private async Task showActivityDetail(Activity activity)
        {
            // A null activity opens nothing.
            if (activity != null)
            {
                var detailPage = new ActivityDetailPage();

                var callelorCalendar = DependencyService.Get<IDTWCalendar>();
                var vm = new ActivityViewModel(_activitiesManager, activity, callelorCalendar, _dialogService);
                detailPage.BindingContext = vm;

                await Navigation.PushAsync(detailPage);
            }
        }

	    private void FilterToolbarItemOnClicked(object sender, EventArgs e)
        {
            var filterActivityPage = new ActivitySortAndFilterPage(true)
            {
                FilterCommand = _activitiesMapViewModel.FilterCommand
            };
            var navPage = new CallelorNavigationPage(filterActivityPage);

            // Not awaited, so the handler returns as soon as the modal push begins.
            Navigation.PushModalAsync(navPage);
        }

		private async Task zoomToCurrentLocation()
		{

			var locator = CrossGeolocator.Current;
			locator.DesiredAccuracy = 500;

			// Waits at most 10000 ms, which is 10 seconds, for a position. Without one (no permission
			// or no fix in time) the map stays where it is.
			Geolocator.Plugin.Abstractions.Position positionReceived;
			try {
				positionReceived = await locator.GetPositionAsync (10000);
			} catch (Exception) {
				// Any failure, such as a timeout or missing permission, shows an alert and leaves
				// the map unchanged.
				await DisplayAlert (AppResources.LocationServicesUnavailableAlertTitle, AppResources.LocationServicesUnavailableAlertMessage, AppResources.GenralOkAction);
				return;
			}
			var positionMine = new Position(positionReceived.Latitude,  positionReceived.Longitude);

			// Centres the map on the user with a 750 m radius.
			var mapSpan = MapSpan.FromCenterAndRadius (positionMine, Distance.FromMeters (750));

			_map.MoveToRegion (mapSpan);

		}
	}
}
