/*
 * Holds the list of site view models that a page shows, built from the sites that SitesManager
 * keeps locally and reshaped by category filter, sort option, text search and distance from the
 * device. LoadLocalSites fills a master list and the shown list; filtering, sorting and search
 * always read the master list and replace only the shown list. SyncSites fetches remote data
 * through the manager, reloads, and broadcasts "DidSyncSites". Distances come from one Geolocator
 * fix, are written into every master entry, and then the filter and sort are applied again. IsBusy
 * and IsUpdatingLocation guard against overlapping sync and location runs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using static AlroNia.Core.Constants.SortAndFilter.Site;
using AlroNia.Core.Data;
using AlroNia.Core.Managers;
using Xamarin.Forms;
using System.ComponentModel;
using Geolocator.Plugin;
using System;
using System.Linq;
using AlroNia.Core.Helpers;
using AlroNia.Core.Configuration;

namespace AlroNia.Core.ViewModels
{
    public class SitesViewModel : INotifyPropertyChanged
    {
        #region variables

        private SortOptions _selectedSorting;

        private string _selectedCategoryFilter;

        /// <summary>
        /// The list the view binds to; after filtering or searching it is a subset of the master
        /// list.
        /// </summary>
        private List<SiteViewModel> _siteViewModels;

        /// <summary>
        /// Master list of every loaded site; only LoadLocalSites replaces it.
        /// </summary>
        private List<SiteViewModel> _allSiteViewModels;

        private bool _isBusy = false;

        private bool _isUpdatingLocation = false;

        private readonly SitesManager _sitesManager;

        private Command _refreshCommand;

        /// <summary>
        /// MinValue makes the first timed distance check always pass, since the elapsed minutes are
        /// huge.
        /// </summary>
        private DateTime _lastLocationUpdate = DateTime.MinValue;

        #endregion

        #region constructor

        public SitesViewModel(SitesManager sitesManager)
        {
            _sitesManager = sitesManager;
            SiteViewModels = new List<SiteViewModel>();
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region properties

        public List<SiteViewModel> SiteViewModels
        {
            get
            {
                return _siteViewModels;
            }
            private set
            {
                if (_siteViewModels == value)
                {
                    return;
                }
                _siteViewModels = value;
                OnPropertyChanged("SiteViewModels");
            }
        }

        private List<SiteViewModel> allSiteViewModels
        {
            get
            {
                return _allSiteViewModels;
            }
            set
            {
                if (_allSiteViewModels == value)
                {
                    return;
                }
                _allSiteViewModels = value;
                OnPropertyChanged("allSiteViewModels");
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                if (_isBusy == value)
                {
                    return;
                }
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public bool IsUpdatingLocation
        {
            get
            {
                return _isUpdatingLocation;
            }
            set
            {
                if (_isUpdatingLocation == value)
                {
                    return;
                }
                _isUpdatingLocation = value;
                OnPropertyChanged("IsUpdatingLocation");
            }
        }

        #endregion

        #region commands

        public Command RefreshCommand
        {
            get
            {
                return _refreshCommand ?? (_refreshCommand = new Command(async () =>
                {
                    await SyncSites();
                }));
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Filter and sort choices come from the saved settings on every call, so a change to the
        /// settings shows up the next time this runs.
        /// </summary>
        public void FilterAndSortLocalSites()
        {
            _selectedCategoryFilter = Helpers.Settings.SelectedCategoryFilter;
            _selectedSorting = Helpers.Settings.SelectedSiteSortOption;

            List<SiteViewModel> filteredAndSortedViewModels;

            // This exact filter value turns filtering off; any other value keeps sites whose
            // Categories contain it.
            if (_selectedCategoryFilter == "Alle locaties")
            {
                filteredAndSortedViewModels = allSiteViewModels;
            }
            else
            {
                filteredAndSortedViewModels = allSiteViewModels.Where(vm => vm.Site.Categories.Contains(_selectedCategoryFilter)).ToList();
            }

            switch (_selectedSorting)
            {
                case SortOptions.Distance:
                    filteredAndSortedViewModels = filteredAndSortedViewModels.OrderBy(model => model.DistanceToCurrentLocation).ToList();
                    break;

                case SortOptions.Alfabet:
                    filteredAndSortedViewModels = filteredAndSortedViewModels.OrderBy(model => model.Site.Name).ToList();
                    break;
                // Any other sort option keeps the master list's own order.
                default:
                    break;
            }

            // Copying into a new list means the shown list is never the master list's own instance
            // here, and the new reference always raises a change.
            SiteViewModels = new List<SiteViewModel>(filteredAndSortedViewModels);
        }

        public async Task LoadLocalSites()
        {
            var sites = await _sitesManager.GetLocalSitesWithChildren();

            IEnumerable<SiteViewModel> models = sites.Select(s => new SiteViewModel(s));

            allSiteViewModels = new List<SiteViewModel>(models);

            // Shows the full unfiltered master list; the saved filter and sort apply only once
            // distances arrive through updateDistance.
            SiteViewModels = allSiteViewModels;

            // With nothing stored locally a sync runs. When this method is itself called from
            // SyncSites, IsBusy is still true, so the nested sync returns at once and cannot loop.
            if (allSiteViewModels.Count == 0)
                await SyncSites();

            UpdateDistanceToCurrentLocationForAllSites(true);
		}

        /// <summary>
        /// A second call while one is running returns at once without waiting for the first.
        /// </summary>
        public async Task SyncSites()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                await _sitesManager.SyncSites();

                await LoadLocalSites();
            }
            finally
            {
                // A failed sync still lets the next refresh run; the exception goes to the caller.
                IsBusy = false;
            }

            // Runs only after a sync that did not throw; an exception leaves the finally block and
            // skips this message.
            MessagingCenter.Send(this, "DidSyncSites");
        }

        public async Task UpdateDistanceToCurrentLocationForAllSites(bool forceUpdate = false)
        {
            // Checks the shown list, not the master list, so an empty search or filter result also
            // skips the update.
            if (!SiteViewModels.Any()) return;

			if (forceUpdate)
			{
				await updateDistance();
				return;
			}

            // Example: with a configured interval of 5, a last update 3 minutes ago is skipped and
            // one 6 minutes ago triggers a new fix.
            double timeSinceLastLocationForceUpdateInMinutes = (DateTime.Now - _lastLocationUpdate).TotalMinutes;

			if (timeSinceLastLocationForceUpdateInMinutes > ConfigurationManager.Current.DurationInMinutesToUpdateDistanceToSites)
				await updateDistance();
		}

		/// <summary>
		/// Name and full address are matched case-insensitively by lowering both sides; a null or
		/// empty search shows the whole master list, ignoring the saved filter.
		/// </summary>
		public async Task SearchSites(string searchString)
		{
			if (String.IsNullOrEmpty(searchString))
			{
				SiteViewModels = allSiteViewModels;
				return;
			}

			string formattedSearchString = searchString.ToLower();

			SiteViewModels = allSiteViewModels.Where(vm => vm.Site.Name.ToLower().Contains(formattedSearchString) || vm.Site.Address.FullAddressString().ToLower().Contains(formattedSearchString)).ToList();
		}

        private async Task updateDistance()
        {
			// Only one location request runs at a time; a call during a running request returns at
			// once.
			if (IsUpdatingLocation) 
                return;

			var locator = CrossGeolocator.Current;
			
			// With geolocation off, distances keep their previous values, which start at zero; the
			// stable OrderBy then leaves the master order unchanged.
			if (!locator.IsGeolocationEnabled)
			{
				return;
			}

            IsUpdatingLocation = true;
            try
            {
				// Asks the Geolocator plugin for about 100 m accuracy and waits at most 60000 ms,
				// one minute, for a fix.
				locator.DesiredAccuracy = 100;

                var position = await locator.GetPositionAsync(60000);

                if (position != null)
                {
                    // Every loaded site gets its distance, also those a filter or search hides now.
                    foreach (var site in allSiteViewModels)
                    {
                        double distance = DistanceCalculator.GetDistance(position.Latitude, position.Longitude, site.Site.Address.Latitude, site.Site.Address.Longitude);
                        site.DistanceToCurrentLocation = distance;
                    }

					// The timestamp advances only when a position was received, so a null result
					// lets the next timed check try again.
					_lastLocationUpdate = DateTime.Now;

                    FilterAndSortLocalSites();

                }
            }
            finally
            {
                // Reset even when GetPositionAsync throws; the exception still goes to the caller.
                IsUpdatingLocation = false;
            }
		}

        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

		#endregion
	}
}
