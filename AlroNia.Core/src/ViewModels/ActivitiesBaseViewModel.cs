/*
 * Abstract base view model for activity list screens. It holds a busy flag and four filter
 * selections, seeded from Settings when constructed. Setters raise PropertyChanged only on real
 * changes. Two lazily built commands hand refresh and filter requests to the abstract
 * SyncActivities and FilterActivitiesIfNeeded, which subclasses implement along with local
 * loading.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using AlroNia.Core.Helpers;

namespace AlroNia.Core.ViewModels
{
	public abstract class ActivitiesBaseViewModel : INotifyPropertyChanged
	{
		public abstract Task LoadLocalActivities ();
		public abstract Task FilterActivitiesIfNeeded ();
		public abstract Task SyncActivities ();

		protected ActivitiesBaseViewModel()
		{
			// Assigns through the setters, so the equality guards and change notifications apply
			// to the stored values too.
			SelectedDateFilter = Settings.SelectedActivityDateFilter;
			SelectedCategoryFilter = Settings.SelectedActivityCategoryFilter;
			SelectedRegistrationFilter = Settings.SelectedActivityRegistrationFilter;
			SelectedCostFilter = Settings.SelectedActivityCostFilter;
		}

		bool isBusy;
		public bool IsBusy
		{
			get { return isBusy; }
			set
			{
				if (isBusy == value)
					return;
				isBusy = value;

				OnPropertyChanged("IsBusy");
			}
		}

		DateTime selectedDateFilter;
		public DateTime SelectedDateFilter
		{
			get { return selectedDateFilter; }
			set
			{
				if (selectedDateFilter == value)
					return;
				selectedDateFilter = value;

				OnPropertyChanged("SelectedDateFilter");
			}
		}

		string selectedCategoryFilter;
		public string SelectedCategoryFilter
		{
			get { return selectedCategoryFilter; }
			set
			{
				// Ordinal comparison, where two nulls count as equal, so assigning null over null
				// raises nothing.
				if (string.Equals(selectedCategoryFilter, value, StringComparison.Ordinal))
					return;
				selectedCategoryFilter = value;

				OnPropertyChanged("SelectedCategoryFilter");
			}
		}

		string selectedRegistrationFilter;
		public string SelectedRegistrationFilter
		{
			get { return selectedRegistrationFilter; }
			set
			{
				if (string.Equals(selectedRegistrationFilter, value, StringComparison.Ordinal))
					return;
				selectedRegistrationFilter = value;

				OnPropertyChanged("SelectedRegistrationFilter");
			}
		}

		string selectedCostFilter;
		public string SelectedCostFilter
		{
			get { return selectedCostFilter; }
			set
			{
				if (string.Equals(selectedCostFilter, value, StringComparison.Ordinal))
					return;
				selectedCostFilter = value;

				OnPropertyChanged("SelectedCostFilter");
			}
		}

		Command _refreshCommand;
		public Command RefreshCommand
		{
			get
			{
				// Built on first access and cached, so every binding shares one Command instance.
				return _refreshCommand ?? (_refreshCommand = new Command(async () =>
					{
						await SyncActivities();
					}));
			}
		}

		Command _filterCommand;
		public Command FilterCommand
		{
			get
			{
				return _filterCommand ?? (_filterCommand = new Command(async () =>
					{
						await FilterActivitiesIfNeeded();
					}));
			}
		}

		/// <summary>
		/// Keeps subscribed handlers out of serialization of the view model.
		/// </summary>
		[NonSerialized]
		PropertyChangedEventHandler _propertyChanged;
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// Combining delegates yields a new delegate. If another thread swaps the field
				// between the read and the exchange, CompareExchange returns that newer value. The
				// loop then retries from it, so no concurrent subscription is lost.
				PropertyChangedEventHandler changed = _propertyChanged;
				PropertyChangedEventHandler comparand;
				do
				{
					comparand = changed;
					changed = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, comparand + value, comparand);
				} while (changed != comparand);
			}
			remove
			{
				PropertyChangedEventHandler changed = _propertyChanged;
				PropertyChangedEventHandler comparand;
				do
				{
					comparand = changed;
					changed = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, comparand - value, comparand);
				} while (changed != comparand);
			}
		}

		public virtual void OnPropertyChanged(string propertyName)
		{
			// Copying to a local means a handler removed between the null check and the call
			// cannot cause a null invocation.
			PropertyChangedEventHandler propertyChanged = _propertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
