/*
 * Shared base for site lists: subclasses supply loading, syncing and filtering, and this class
 * holds the busy flag, the chosen sort and the category filter. The constructor seeds sort and
 * filter from Settings; because the setters only raise PropertyChanged, later changes are not
 * written back there. Each command is created on first read and then reused, and it calls the
 * subclass's SyncSites or FilterSitesIfNeeded.
 */
using System;
using AlroNia.Core.Constants;
using AlroNia.Core.Data;
using AlroNia.Core.Helpers;
using System.ComponentModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using XLabs.Ioc;
using AlroNia.Core.Services;
using Xamarin.Forms;

namespace AlroNia.Core.ViewModels
{
	public abstract class SitesBaseViewModel : INotifyPropertyChanged
	{
		public abstract Task LoadLocalSites ();

		public abstract Task SyncSites ();

		public abstract void FilterSitesIfNeeded ();

		public SitesBaseViewModel ()
		{
			// Runs before any subscriber exists, so these assignments notify no one; bindings read
			// the values when they attach.
			SelectedCategoryFilter = Settings.SelectedCategoryFilter;
			SelectedSortingOption = Settings.SelectedSiteSortOption;
		}

		bool _IsBusy;

		public bool IsBusy 
		{ 
			get 
			{
				return _IsBusy;
			}
			set 
			{
				if (_IsBusy == value)
					return;
				_IsBusy = value; 
				OnPropertyChanged ("IsBusy"); 
			} 
		}

		SortAndFilter.Site.SortOptions _SelectedSortingOption;

		public SortAndFilter.Site.SortOptions SelectedSortingOption { 
			get { 
				return _SelectedSortingOption; 
			}
			set {
				if (_SelectedSortingOption == value)
					return;

				_SelectedSortingOption = value;
				OnPropertyChanged ("SelectedSortingOption");
			}
		}

		string _SelectedCategoryFilter;

		public string SelectedCategoryFilter {
			get { 
				return _SelectedCategoryFilter; 
			}
			set {
				// Compared ignoring case, so "Parks" replacing "parks" keeps the old text and
				// raises no event.
				if (string.Equals (_SelectedCategoryFilter, value, StringComparison.InvariantCultureIgnoreCase))
					return;

				_SelectedCategoryFilter = value;
				OnPropertyChanged ("SelectedCategoryFilter");
			}
		}

		Command _refreshCommand;
		/// <summary>
		/// The lambda awaits SyncSites, but Command invokes it without awaiting, so a failure is
		/// not returned to the caller that ran the command.
		/// </summary>
		public Command RefreshCommand { get { return _refreshCommand ?? (_refreshCommand = new Command(async () => await SyncSites())); } }

		Command _filterCommand;
		/// <summary>
		/// Runs the subclass filter each time the command executes; it has no CanExecute check.
		/// </summary>
		public Command FilterCommand { get { return _filterCommand ?? (_filterCommand = new Command(() => FilterSitesIfNeeded())); } }

		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null) {
				PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
			}
		}
	}
}
