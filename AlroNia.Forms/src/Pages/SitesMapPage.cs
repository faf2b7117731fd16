/*
 * Shows sites as pins on a map, with toolbar items that open a sort-and-filter page or go back to
 * the list. The constructor hands the view model a ReloadMapCommand, so the view model decides
 * when pins are redrawn. addSitesToMap then rebuilds the pin set from the view model's
 * SiteMapPins. Two routes lead to the same detail navigation: tapping a pin, whose string is
 * resolved through the view model, and the DetailCommand each pin receives. On iOS an extra button
 * recentres the map on the device's location.
 */
using System;
using System.Threading.Tasks;
using Geolocator.Plugin;
using AlroNia.Core;
using AlroNia.Core.Data;
using AlroNia.Core.Repositories;
using AlroNia.Core.ViewModels;
using AlroNia.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace AlroNia.Forms.Pages
{
	public class SitesMapPage : ContentPage
	{
		readonly TieMap _map;
		readonly SitesMapViewModel _sitesMapViewModel;
		readonly RepositoriesContainer _repositoriesContainer;
		bool _hasLoadedSitesToMap;
        readonly Command _detailCommand;

		public SitesMapPage(SitesMapViewModel sitesMapViewModel, RepositoriesContainer repositoriesContainer)
		{
			Title = "Sites";
			_sitesMapViewModel = sitesMapViewModel;
			// Redrawing is driven by the view model, for example after loading or filtering;
			// within this page addSitesToMap is only handed over here.
			_sitesMapViewModel.ReloadMapCommand = new Command(addSitesToMap);
            // One command instance is shared by every pin that addSiteToMap adds.
            _detailCommand = new Command<Site>(async a => await showSiteDetail(a));

		    _repositoriesContainer = repositoriesContainer;

			var filterToolbarItem = new ToolbarItem
			{
				Icon = "filterButtonIcon.png"
			};
			filterToolbarItem.Clicked += FilterToolbarItemOnClicked;

			var switchToListViewToolbarItem = new ToolbarItem
			{
				Icon = "showListButtonIcon.png"
			};
			switchToListViewToolbarItem.Clicked += SwitchToListViewToolbarItemOnClicked;

			ToolbarItems.Add(filterToolbarItem);
			ToolbarItems.Add(switchToListViewToolbarItem);

			_map = new TieMap(_sitesMapViewModel.DefaultZoomToMapSpan)
			{
				IsShowingUser = true,
			};
            _map.PinTapped = new Command<string>(async (t) =>
            {
                // The string from the map is turned back into its SiteMapPin by the view model.
                var siteMapPin = _sitesMapViewModel.GetSiteMapPin(t);

                await showSiteDetail(siteMapPin.Site);
            });

			var relativeLayout = new RelativeLayout();

			relativeLayout
			 .Children.Add(_map, Constraint.Constant(0), Constraint.Constant(0),
			     Constraint.RelativeToParent(p => p.Width),
			     Constraint.RelativeToParent(p => p.Height));

			// Only iOS gets the floating zoom-to-location button.
			if (Device.OS == TargetPlatform.iOS)
			{
				var currentLocationZoomToggleButton = new Button
				{
					Image = (FileImageSource)ImageSource.FromFile("zoomToCurrentLocationButtonImage")
				};

				currentLocationZoomToggleButton.Clicked += async (object sender, EventArgs args) => await zoomToCurrentLocation();

				// The button is 35 by 35 and sits 50 points from the right and bottom edges, so
				// with a width of 320 it spans x 270 to 305, leaving 15 points of margin.
				relativeLayout.Children.Add(currentLocationZoomToggleButton, Constraint.RelativeToParent(p => p.Width - 50),
				Constraint.RelativeToParent(p => p.Height - 50),
				Constraint.Constant(35),
				Constraint.Constant(35));

				// Raising the button keeps it drawn above the map, which was added first.
				relativeLayout.RaiseChild(currentLocationZoomToggleButton);
			}
			Content = relativeLayout;

			// Not awaited, since a constructor cannot await.
			loadSitesOnMap();
		}

	    async Task showSiteDetail(Site site)
	    {
	        // A null site does nothing, so no detail page is pushed.
	        if (site != null)
	        {
	            var siteViewModel = new SiteViewModel(site);

	            var siteDetailPage = new SiteDetailPage(siteViewModel);

	            await Navigation.PushAsync(siteDetailPage);
	        }
	    }

	    void addSitesToMap()
		{
		    // Clearing first makes each reload replace the pins instead of adding duplicates.
		    _map.Pins.Clear();
		    foreach (var siteMapPin in _sitesMapViewModel.SiteMapPins)
		    {
		        addSiteToMap(siteMapPin);
		    }
		}

		void FilterToolbarItemOnClicked(object sender, EventArgs eventArgs)
		{
			var sortAndFilterPage = new SortAndFilterPage(_repositoriesContainer, false)
			{
				FilterCommand = _sitesMapViewModel.FilterCommand
			};
			var navigationPage = new TIENavigationPage(sortAndFilterPage);
			Navigation.PushModalAsync(navigationPage);
		}

		void SwitchToListViewToolbarItemOnClicked(object sender, EventArgs eventArgs)
		{
			Navigation.PopAsync();
		}

		async Task loadSitesOnMap()
		{
			await _sitesMapViewModel.LoadLocalSites();
		}

		void addSiteToMap(SiteMapPin siteMapPin)
		{
			var pin = siteMapPin.MapPin;

			// Sites without a MapPin are skipped, so the map can hold fewer pins than SiteMapPins
			// has entries.
			if (pin != null)
			{
			    siteMapPin.DetailCommand = _detailCommand;

				_map.Pins.Add(pin);
			}
		}

		async Task zoomToCurrentLocation()
		{
			var locator = CrossGeolocator.Current;
			// The accuracy is given in metres.
			locator.DesiredAccuracy = 500;

			// Without a position (no permission or no fix in time) the map stays where it is.
			Geolocator.Plugin.Abstractions.Position position;
			try
			{
				// The timeout is in milliseconds, so the wait is 10 seconds.
				position = await locator.GetPositionAsync(10000);
			}
			catch (Exception)
			{
				await DisplayAlert(AppResources.LocationServicesUnavailableAlertTitle, AppResources.LocationServicesUnavailableAlertMessage, AppResources.GenralOkAction);
				return;
			}

			var center = new Position(position.Latitude, position.Longitude);
			// The view becomes a region with a 750 metre radius around the user.
			var mSpan = MapSpan.FromCenterAndRadius(center, Distance.FromMeters(750));
			_map.MoveToRegion(mSpan);
		}
	}
}
