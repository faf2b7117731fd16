/*
 * Keeps a full list of map pins built from locally stored activities and publishes a filtered
 * subset, ActivityMapPins, for the map to show. LoadLocalActivities rebuilds the full list,
 * applies the filters read from settings and then runs ReloadMapCommand if one is set.
 * FilterActivitiesIfNeeded compares the stored settings with the cached filter properties. A
 * change to the date alone refilters in memory, while other changes may first sync with the
 * manager. SyncActivities syncs every pin's activity at the same time and then reloads, and IsBusy
 * keeps a second sync from starting while one runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Maps;
using AlroNia.Core.Data;
using AlroNia.Core.Managers;

namespace AlroNia.Core.ViewModels
{
	public class ActivitiesMapViewModel : ActivitiesBaseViewModel
	{
		/// <summary>
		/// Unfiltered pins from the last load; every filter pass reads from this list, so a pin
		/// hidden by a filter can still be found by title.
		/// </summary>
		List<ActivityMapPin> _allActivityMapPins;
		readonly ActivitiesManager _activitiesManager;

		public ActivitiesMapViewModel (ActivitiesManager activitiesManager)
		{
			_activitiesManager = activitiesManager;
			_allActivityMapPins = new List<ActivityMapPin> ();
			ActivityMapPins = new List<ActivityMapPin> ();

			//default zoomrange to ralrilio center
			var ralrilioCenter = new Position (51.439079, 5.477715);
			// The first visible region is a 2.2 km radius around the position above.
			DefaultZoomToMapSpan = MapSpan.FromCenterAndRadius (ralrilioCenter, Distance.FromKilometers (2.2));
		}

		#region properties

		List<ActivityMapPin> _activityMapPins;

		public List<ActivityMapPin> ActivityMapPins {
			get { return _activityMapPins; }
			set {
				// This is a reference comparison, so assigning the same list instance raises no
				// change notification, but any new list does.
				if (_activityMapPins == value)
					return;
				
				_activityMapPins = value;
				OnPropertyChanged ("ActivityMapPins");
			}
		}

		MapSpan _defaultZoomToMapSpan;

		public MapSpan DefaultZoomToMapSpan {
			get {
				return _defaultZoomToMapSpan;
			}
			set {
				if (_defaultZoomToMapSpan == value)
					return;
				_defaultZoomToMapSpan = value;
				OnPropertyChanged ("DefaultZoomToMapSpan");
			}
		}

		/// <summary>
		/// Set from outside and may be null, so each caller checks it before executing.
		/// </summary>
		ICommand _reloadMapCommand;

		public ICommand ReloadMapCommand {
			get {
				return _reloadMapCommand;
			}
			set {
				if (_reloadMapCommand == value)
					return;
				_reloadMapCommand = value;
				OnPropertyChanged ("ReloadMapCommand");
			}
		}
		#endregion

		public ActivityMapPin GetActivityMapPin(string title){
			// Returns the first pin whose title matches exactly, or null when none does.
			return _allActivityMapPins.FirstOrDefault (vm => vm.Activity.Title == title);
		}

		/// <summary>
		/// determine if previously selected filter stored in settings changed, and refilter if needed
		/// </summary>
		/// <returns>The activities if needed.</returns>
		public override async Task FilterActivitiesIfNeeded ()
		{
			//get filter setting (and determine if it changed)
			var selectedDateFilter = Helpers.Settings.SelectedActivityDateFilter;
			var selectedCategoryFilter = Helpers.Settings.SelectedActivityCategoryFilter;
			var selectedRegistrationFilter = Helpers.Settings.SelectedActivityRegistrationFilter;
			var selectedCostFilter = Helpers.Settings.SelectedActivityCostFilter;

			if (SelectedDateFilter != selectedDateFilter || 
				SelectedCategoryFilter != selectedCategoryFilter || 
				SelectedRegistrationFilter != selectedRegistrationFilter || 
				SelectedCostFilter != selectedCostFilter) {

				// Only a change to category, registration or cost goes through FilterActivities,
				// which can sync first. For example, if only the date differs, shouldFilter is
				// false and the pins are refiltered locally.
				var shouldFilter = SelectedCategoryFilter != selectedCategoryFilter || 
					SelectedRegistrationFilter != selectedRegistrationFilter || 
					SelectedCostFilter != selectedCostFilter;

				// The cache is written before filtering because executeFilterActivities reads the
				// date from SelectedDateFilter.
				SelectedDateFilter = selectedDateFilter;
				SelectedCategoryFilter = selectedCategoryFilter; 
				SelectedRegistrationFilter = selectedRegistrationFilter; 
				SelectedCostFilter = selectedCostFilter;
				//filter the categories again
				if (shouldFilter) {
					await FilterActivities ();
				} else {
					executeFilterActivities ();
					if (ReloadMapCommand != null)
						ReloadMapCommand.Execute (null);
				}
			}
		}

		public override async Task SyncActivities()
		{
			// Returns at once while busy; FilterActivities then filters without waiting for that
			// sync.
			if (IsBusy)
				return;
			
			IsBusy = true;
			try {
				var tasks = new List<Task> ();
				// One SyncActivity call per pin, all run together. If any fails, WhenAll rethrows,
				// the reload is skipped, and the finally block still clears IsBusy.
				foreach (var item in _allActivityMapPins) {
					tasks.Add (_activitiesManager.SyncActivity (item.Activity.Id));
				}

				await Task.WhenAll (tasks);

				await LoadLocalActivities ();
			} finally {
				IsBusy = false;
			}
		}

		public override async Task LoadLocalActivities()
		{
			var activities = await _activitiesManager.GetLocalActivities ();
			// Every load replaces the pin list with new pins, so pins from the previous load are
			// dropped.
			_allActivityMapPins = new List<ActivityMapPin> (activities.Select(a => new ActivityMapPin (a)));
			// The full list is published briefly before the filter pass replaces it, which raises
			// two notifications.
			ActivityMapPins = _allActivityMapPins;
			executeFilterActivities ();

			if (ReloadMapCommand != null)
				ReloadMapCommand.Execute (null);
		}

		async Task FilterActivities(){
			var allActivitiesAreSynced = await _activitiesManager.AreAllActivitiesSynced ();
			if (!allActivitiesAreSynced)
				await SyncActivities ();
			
			executeFilterActivities ();

			if (ReloadMapCommand != null)
				ReloadMapCommand.Execute (null);
		}

		void executeFilterActivities(){
			var dateFilter = SelectedDateFilter;
			// The date comes from the cached property, while the other three filters are read
			// directly from settings.
			var categoryFilter = Helpers.Settings.SelectedActivityCategoryFilter;
			var registrationFilter = Helpers.Settings.SelectedActivityRegistrationFilter;
			var costFilter = Helpers.Settings.SelectedActivityCostFilter;

			//default shows all regardless what is set in filter settings 
			Predicate<ActivityMapPin> dateFilterPredicate = vm => true;
			Predicate<ActivityMapPin> categoryFilterPredicate = vm => true;
			Predicate<ActivityMapPin> registrationFilterPredicate = vm => true;
			Predicate<ActivityMapPin> costFilterPredicate = vm => true;

			// default(DateTime) means no date filter. Only calendar days are compared, so an
			// activity at 14:30 matches a filter set to 09:00 on the same day.
			if (dateFilter != default(DateTime)) {
				dateFilterPredicate = vm => vm.Activity.StartDateTime.Date.CompareTo (dateFilter.Date) == 0;
			}

			if (categoryFilter != AppResources.CALLELORCategoryFilterAllID) {
				// Case-insensitive match; an activity with a null or empty target group never
				// passes.
				categoryFilterPredicate = vm => 
					!String.IsNullOrEmpty (vm.Activity.TargetGroup) && 
					vm.Activity.TargetGroup.Equals (categoryFilter, StringComparison.OrdinalIgnoreCase);
			}

			// A registration value equal to neither ID leaves the predicate accepting every pin.
			if (registrationFilter.Equals(AppResources.CALLELORRegistrationFilterRequiredID,StringComparison.OrdinalIgnoreCase)) {
				registrationFilterPredicate = vm => vm.Activity.RegistrationRequired;
			}

			if (registrationFilter.Equals(AppResources.CALLELORRegistrationFilterNotRequiredID,StringComparison.OrdinalIgnoreCase)) {
				registrationFilterPredicate = vm => !vm.Activity.RegistrationRequired;
			}

			if (costFilter.Equals(AppResources.CALLELORCostFilterFreeID,StringComparison.OrdinalIgnoreCase)) {
				// Free means a cost of exactly 0 and paid means a cost above 0, so a negative cost
				// matches neither.
				costFilterPredicate = vm => vm.Activity.RegistrationCost == 0;
			}

			if (costFilter.Equals(AppResources.CALLELORCostFilterPaidID,StringComparison.OrdinalIgnoreCase)) {
				costFilterPredicate = vm => vm.Activity.RegistrationCost > 0;
			}

			// A pin is shown only when all four predicates accept it.
			Predicate<ActivityMapPin> filterPredicate = vm => 
				dateFilterPredicate(vm) && 
				categoryFilterPredicate(vm) && 
				registrationFilterPredicate(vm) && 
				costFilterPredicate(vm);
			
			ActivityMapPins = _allActivityMapPins
				.Where (vm => filterPredicate (vm))
				.ToList ();
		}
	}
}
