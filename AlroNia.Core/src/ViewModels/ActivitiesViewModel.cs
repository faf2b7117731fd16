/*
 * Keeps the app's activity list for binding. It loads stored activities through ActivitiesManager,
 * wraps each in an ActivityViewModel sorted by start time, filters them by date, registration and
 * cost, and groups them by category into the bound list. It also updates each visible activity's
 * distance from a device position fix. A full sync goes from the manager's list sync to
 * LoadLocalActivities, then to executeFilterActivities, then to a distance update. The inherited
 * IsBusy flag keeps the two sync methods from running at the same time, and IsUpdatingLocation
 * does the same for position requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Geolocator.Plugin;
using Geolocator.Plugin.Abstractions;
using AlroNia.Core.Configuration;
using AlroNia.Core.Data;
using AlroNia.Core.Helpers;
using AlroNia.Core.Managers;
using AlroNia.Core.Services;
using Xamarin.Forms;

namespace AlroNia.Core.ViewModels
{
	public class ActivitiesViewModel : ActivitiesBaseViewModel
	{
		#region Overrides of BaseViewModel

		/// <summary>
		/// Starts with an empty group list so the distance update sees no groups instead of null.
		/// When a culture change message arrives, it deletes every stored activity and runs a full
		/// sync again.
		/// </summary>
		public ActivitiesViewModel (ActivitiesManager activitiesManager, IDialogService dialogService, CallelorSmartSpacesManager callelorSmartSpacesManager, IBeaconService iBeaconService)
		{
			_activitiesManager = activitiesManager;
			_dialogService = dialogService;
		    _callelorSmartSpacesManager = callelorSmartSpacesManager;
		    _iBeaconService = iBeaconService;
			ActivityViewModels = new List<ActivitiesGroup>();
            // default(DateTime) is DateTime.MinValue, so the time since the last update is
            // enormous and the first non-forced distance update passes the interval check.
            _lastLocationUpdate = default(DateTime);
            MessagingCenter.Subscribe<CallelorSettingsManager>(this,
                "DidChangeAppCulture",
                async (sender) => {
                    await _activitiesManager.DeleteAllActivities();
                    await SyncActivities();
                }, null);
		    
		}

        /// <summary>
        /// Set only after a position fix returns a non-null result, so a failed or disabled lookup
        /// does not delay the next try.
        /// </summary>
        DateTime _lastLocationUpdate;

		#endregion

		#region Fields

        readonly ActivitiesManager _activitiesManager;
        readonly CallelorSmartSpacesManager _callelorSmartSpacesManager;
        readonly IBeaconService _iBeaconService;
        readonly IDialogService _dialogService;

		/// <summary>
		/// The bound list is always replaced as a whole, never changed in place, so that the setter
		/// raises a change notification.
		/// </summary>
		List<ActivitiesGroup> _activityViewModels;
		bool _isUpdatingLocation;
		/// <summary>
		/// Holds every loaded activity with no filter applied, sorted by start time, and each
		/// filter pass reads from it. It stays null until LoadLocalActivities has run.
		/// </summary>
		List<ActivityViewModel> _allActivityViewModels;
		#endregion

		#region Properties

		/// <summary>
		///     Viewmodels for the activities
		/// </summary>
		public List<ActivitiesGroup> ActivityViewModels
		{
			get { return _activityViewModels; }
			private set
			{
				// This is a reference comparison. executeFilterActivities always assigns a new
				// list, so each filter pass notifies the view.
				if (_activityViewModels == value)
				{
					return;
				}
				_activityViewModels = value;
				OnPropertyChanged("ActivityViewModels");
			}
		}

		/// <summary>
		///     Whether or not the current location is being updated
		///     This is for the full page loading indicator
		/// </summary>
		public bool IsUpdatingLocation
		{
			get { return _isUpdatingLocation; }
			private set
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

		#region Methods

		/// <summary>
		///     Syncs all activities
		/// </summary>
		/// <returns>The activities.</returns>
		public override async Task SyncActivities()
		{
			// If a sync is already running, this call returns at once and does nothing.
			if (IsBusy)
			{
				return;
			}

			IsBusy = true;

			// Sync list of activities
            var syncSuccessful = await _activitiesManager.SyncActivitiesList();

            // Sync CALLELOR Smart spaces
            if (syncSuccessful)
            {
                // Local activities are reloaded and smart spaces synced only when the list sync
                // reports success. On failure the list shown on screen stays unchanged.
                await LoadLocalActivities();
                await _callelorSmartSpacesManager.SyncCallelorSmartSpaces();
            }

			IsBusy = false;

		    // Runs after IsBusy is cleared, on every call that was not skipped, whether the sync
		    // succeeded or failed.
		    _iBeaconService.StartMonitoringAllCallelorSmartSpaces();
		}

        public async Task SyncAllActivitiesAsync()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // Each SyncActivity call starts its task right away, so all the per-activity syncs
                // run at the same time and are then awaited together.
                var syncActivityTasks = new List<Task>();

                // Walks the unfiltered list, so hidden activities are synced as well as visible
                // ones.
                foreach (var activityViewModel in _allActivityViewModels)
                {
                    var task = _activitiesManager.SyncActivity(activityViewModel.Activity.Id);
                    syncActivityTasks.Add(task);
                }

                // If any single activity sync fails, WhenAll throws to the caller; IsBusy is still
                // reset below, so a later sync runs.
                await Task.WhenAll(syncActivityTasks);

                // Rebuilds the view models from storage so they show the freshly synced data.
                await LoadLocalActivities();
            }
            finally
            {
                IsBusy = false;
            }
        }

		/// <summary>
		///     Loads the local activities and fills the viewmodel list with activity viewmodels
		/// </summary>
		/// <returns></returns>
		public override async Task LoadLocalActivities()
		{
			// Resolved through the Xamarin DependencyService on every load and shared by all the
			// new view models.
			var calenderService = DependencyService.Get<IDTWCalendar>();

			// Load local activities
			var activities = (await _activitiesManager.GetLocalActivities())
				.OrderBy(a => a.StartDateTime)
				.Select(
					a => new ActivityViewModel(_activitiesManager, a, calenderService, _dialogService));

			// Builds the lazy sequence once. Filtering keeps this order, so every group stays in
			// start-time order.
			_allActivityViewModels = new List<ActivityViewModel>(activities);

            executeFilterActivities();
            // Must run after filtering, because it walks the grouped list. Passing true skips the
            // interval check.
            UpdateDistanceToCurrentLocationForAllActivities(true);
		}

		/// <summary>
		/// If the manager reports unsynced activities, the full per-activity sync runs first, and
		/// it already reloads and filters. The filter then runs once more.
		/// </summary>
		public async Task FilterActivities()
		{
			if (!await _activitiesManager.AreAllActivitiesSynced())
			{
				await SyncAllActivitiesAsync();
			}
			executeFilterActivities();
		}

        void executeFilterActivities()
		{
			// Filter selected Day
			var dateFilter = this.SelectedDateFilter;
			var categoryFilter = this.SelectedCategoryFilter;
			var regFilter = this.SelectedRegistrationFilter;
			var costFilter = this.SelectedCostFilter;

			// Each predicate starts as always true, which stands for "no filter". Category does
			// not take part in removing items; it only splits them into groups.
			Predicate<ActivityViewModel> dateFilterPredicate = (vm) => true;
			Predicate<ActivityViewModel> categoryFilterPredicate = (vm) => true;
			Predicate<ActivityViewModel> registrationFilterPredicate = (vm) => true;
			Predicate<ActivityViewModel> costFilterPredicate = (vm) => true;

			if (dateFilter != default(DateTime))
			{
				// Compares only the calendar day, so an activity starting at 18:30 matches a
				// filter set to midnight of the same day.
				dateFilterPredicate = (vm) => vm.Activity.StartDateTime.Date.CompareTo(dateFilter.Date) == 0;
			}

			if (categoryFilter != AppResources.CALLELORCategoryFilterAllID)
			{
				categoryFilterPredicate =
					(vm) => (!string.IsNullOrEmpty(vm.Activity.TargetGroup) && vm.Activity.TargetGroup.Equals(categoryFilter,
						StringComparison.OrdinalIgnoreCase));
			}

			// A registration value that matches neither ID leaves every activity in.
			if (regFilter.Equals(AppResources.CALLELORRegistrationFilterRequiredID, StringComparison.OrdinalIgnoreCase))
			{
				registrationFilterPredicate = (vm) => vm.Activity.RegistrationRequired;
			}

			if (regFilter.Equals(AppResources.CALLELORRegistrationFilterNotRequiredID, StringComparison.OrdinalIgnoreCase))
			{
				registrationFilterPredicate = (vm) => !vm.Activity.RegistrationRequired;
			}

			if (costFilter.Equals(AppResources.CALLELORCostFilterFreeID, StringComparison.OrdinalIgnoreCase))
			{
				// Free means a cost of exactly 0 and paid means more than 0, so a negative cost
				// matches neither filter.
				costFilterPredicate = (vm) => vm.Activity.RegistrationCost == 0;
			}

			if (costFilter.Equals(AppResources.CALLELORCostFilterPaidID, StringComparison.OrdinalIgnoreCase))
			{
				costFilterPredicate = (vm) => vm.Activity.RegistrationCost > 0;
			}

			Predicate<ActivityViewModel> filterPredicate = (vm) =>
				dateFilterPredicate(vm) &&
				registrationFilterPredicate(vm) &&
				costFilterPredicate(vm);

			var filteredActivityViewModels = _allActivityViewModels.Where(vm => filterPredicate(vm)).ToList();
			
			// Depending on category filter, create a new list and group it
			if (categoryFilter != AppResources.CALLELORCategoryFilterAllID)
			{
				var targetCategoryActivities = new ActivitiesGroup(this.SelectedCategoryFilter) {
					Color = Color.FromHex("E90078"),
				};
				targetCategoryActivities.AddRange(filteredActivityViewModels.Where(vm => categoryFilterPredicate(vm)));

				var otherCategoryActivities = new ActivitiesGroup(AppResources.CALLELORActivitiesListPageOtherCategoryTitle) {
					Color = Color.FromHex("808183"),
				};
				otherCategoryActivities.AddRange(filteredActivityViewModels.Where(vm => !categoryFilterPredicate(vm)));
				ActivityViewModels = new List<ActivitiesGroup>
				{
					targetCategoryActivities,
					otherCategoryActivities,
				};
			}
		    else
		    {
				// With no category filter there is a single group, titled with the "all" ID value.
				var allActivities = new ActivitiesGroup(AppResources.CALLELORCategoryFilterAllID) {
					Color = Color.FromHex("E90078"),
				};
				allActivities.AddRange(filteredActivityViewModels);
				ActivityViewModels = new List<ActivitiesGroup>
				{
					allActivities,
				};
		    }
		}

		/// <summary>
		///     Updates the distance to current location for all activities and
		///     fills a dictionary with the distances
		/// </summary>
		/// <returns></returns>
        public async Task UpdateDistanceToCurrentLocationForAllActivities(bool forceUpdate = false)
		{
			// Update distances to current location
			if(ActivityViewModels.Any()) {

				// Does nothing when there are no groups. A single empty group still lets the
				// update run.
				if (forceUpdate)
				{
                    await updateDistance();
				}
                else
                {
                    // For example, with a configured interval of 5, a call made 3 minutes after
                    // the last fix is skipped and one made 6 minutes after runs.
                    var updateInterval = DateTime.Now - _lastLocationUpdate;

                    var minsSinceLastLocUpdate = updateInterval.TotalMinutes;

                    // Dont update the distance, if we already updated the distance in the last x minutes
                    if (minsSinceLastLocUpdate > ConfigurationManager.Current.DurationInMinutesToUpdateDistanceToSites)
                    {
                        await updateDistance();
                    }
                }
			}

		}

        async Task updateDistance()
        {
            // Keeps position requests from overlapping. If geolocation is disabled, it returns
            // without changing the timestamp.
            if (IsUpdatingLocation)
            {
                return;
            }
            var locator = CrossGeolocator.Current;
            if (!locator.IsGeolocationEnabled)
            {
                return;
            }
             
            IsUpdatingLocation = true;
            try
            {
                locator.DesiredAccuracy = 100;
                // Waits up to 60000 ms, one minute, for a fix. IsUpdatingLocation stays true the
                // whole time, which drives the full-page loading indicator.
                var position = await locator.GetPositionAsync (timeoutMilliseconds: 60000);
                if (position != null) {
                    // Only activities in the current filtered groups get a new distance.
                    foreach (ActivitiesGroup vms in ActivityViewModels)
                    {
                        foreach (ActivityViewModel vm in vms)
                        {
                            var distance = DistanceCalculator.GetDistance (position.Latitude, position.Longitude, vm.Activity.Latitude, vm.Activity.Longitude);
                            vm.DistanceToCurrentLocation = distance;
                        }
                    }

                    _lastLocationUpdate = DateTime.Now;
                }
            }
            finally
            {
                // The flag is reset even if the position request throws, and the exception still
                // reaches the caller.
                IsUpdatingLocation = false;
            }
        }

		/// <summary>
		/// Compares the current filters with the saved Settings and does nothing if all four match.
		/// Otherwise it copies all four across.
		/// </summary>
		public override async Task FilterActivitiesIfNeeded()
		{
			var selectedActivityDateFilter = Settings.SelectedActivityDateFilter;
			var selectedActivityCategoryFilter = Settings.SelectedActivityCategoryFilter;
			var selectedActivityRegistrationFilter = Settings.SelectedActivityRegistrationFilter;
			var selectedActivityCostFilter = Settings.SelectedActivityCostFilter;

			if (SelectedDateFilter != selectedActivityDateFilter
			    || SelectedCategoryFilter != selectedActivityCategoryFilter
			    || SelectedRegistrationFilter != selectedActivityRegistrationFilter
			    || SelectedCostFilter != selectedActivityCostFilter)
			{
				// A change to the date alone is filtered in memory. A change to category,
				// registration or cost goes through FilterActivities, which may run a full sync
				// first.
				var requiresFetchFromWeb = SelectedCategoryFilter != selectedActivityCategoryFilter 
					|| SelectedRegistrationFilter != selectedActivityRegistrationFilter
					|| SelectedCostFilter != selectedActivityCostFilter;
				
				SelectedDateFilter = selectedActivityDateFilter;
				SelectedCategoryFilter = selectedActivityCategoryFilter;
				SelectedRegistrationFilter = selectedActivityRegistrationFilter;
				SelectedCostFilter = selectedActivityCostFilter;

				if (requiresFetchFromWeb)
				{
					await FilterActivities();
				}
				else
				{
					executeFilterActivities();
				}
			}
		}
		#endregion
	}
}
