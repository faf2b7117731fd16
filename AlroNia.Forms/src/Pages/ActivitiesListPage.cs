/*
 * Shows a grouped, pull-to-refresh list of activities backed by an ActivitiesViewModel, with a day
 * filter strip above it and toolbar items that switch to a map or open a sort-and-filter page. The
 * constructor builds the UI and then starts loading local activities, followed by a sync. Each
 * time the page appears, it may push a one-time persona selection modal, restores its layout on
 * Android after a detail page is popped, and refreshes distances. Tapping a row pushes a detail
 * page bound to that row's view model. The filter strip, the persona page and the filter page all
 * share the view model's FilterCommand.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using AlroNia.Core;
using AlroNia.Core.ViewModels;
using AlroNia.Core.Helpers;
using AlroNia.Forms.Common;
using Xamarin;
using AlroNia.Forms.Views;

namespace AlroNia.Forms.Pages
{
	public class ActivitiesListPage : CallelorContentPage
	{
		/// <summary>
		/// Raised by the map toolbar item; the page does not switch views itself, so the subscriber
		/// decides what happens.
		/// </summary>
		public EventHandler SwitchToMapTapped;

		private readonly ActivitiesViewModel _activitiesViewModel;

		/// <summary>
		/// Android only: the content bounds captured before the detail page is pushed, re-applied
		/// in OnAppearing when _didPushDetail is set.
		/// </summary>
		private Rectangle _boundsBeforePush;
		private bool _didPushDetail;

		private ToolbarItem _viewActivitiesOnMapToolbarItem;
		private ToolbarItem _filterActivitiesToolbarItem;

		private DayFilterMenuView _dayFilterMenuView;

		public ActivitiesListPage(ActivitiesViewModel activitiesViewModel)
		{
			NavigationPage.SetHasNavigationBar (this, true);

			_didPushDetail = false;
			_activitiesViewModel = activitiesViewModel;
			BackgroundColor = Color.White;

			SetUpPageUI();
			// Not awaited, so the constructor returns while the loading runs.
			loadActivities();
		}

		void SetUpPageUI()
		{
			_viewActivitiesOnMapToolbarItem = new ToolbarItem { Icon = "activityShowMapButtonIcon.png" };
			_viewActivitiesOnMapToolbarItem.Clicked += (object sender, EventArgs args) =>
			{
				if (SwitchToMapTapped != null)
					SwitchToMapTapped.Invoke(this, args);
			};

			_filterActivitiesToolbarItem = new ToolbarItem { Icon = "activityFilterButtonIcon.png" };
			_filterActivitiesToolbarItem.Clicked += FilterActivitiesToolbarItemOnClicked;

			ToolbarItems.Add(_viewActivitiesOnMapToolbarItem);
			ToolbarItems.Add(_filterActivitiesToolbarItem);

			// Fixed range of days the filter strip offers; DateTime.Now is passed in as the
			// current day.
			var startDate = new DateTime(2015, 5, 31);
			var endDate = new DateTime(2015, 6, 6);

			_dayFilterMenuView = new DayFilterMenuView(startDate, endDate, DateTime.Now)
			{
				HeightRequest = 55,
				FilterCommand = _activitiesViewModel.FilterCommand,
				SelectedDate = Settings.SelectedActivityDateFilter
			};
				
			var activitiesListView = new ActivitiesPullDownToRefreshListView
			{
				RefreshCommand = _activitiesViewModel.RefreshCommand,
				IsPullToRefreshEnabled = true,
				GroupHeaderTemplate = new DataTemplate(typeof(CallelorActivitiesHeaderViewCell)),
				ItemTemplate = new DataTemplate(() =>
				{
					var activityCell = new ActivityViewCell ();
					// The reminder button toggles: an existing reminder is removed only if the
					// user accepts the alert, while a missing one is added without a prompt.
					activityCell.AddReminderEventHandler += async delegate {
						if(activityCell.ActivityViewModel.HasReminderSet)
						{
							bool remove = await DisplayAlert (AppResources.CALLELORRemoveActivityReminderFromCalendarAlertTitle,
								AppResources.CALLELORRemoveActivityReminderFromCalendarAlertMessage,
								AppResources.CALLELORRemoveActivityReminderFromCalendarAlertAcceptText,
								AppResources.CALLELORRemoveActivityReminderFromCalendarAlertCancelText);

							if(remove)
								activityCell.ActivityViewModel.RemoveFromCalender();
						}
						else
						{
							activityCell.ActivityViewModel.AddToCalender();
						}
					};
					return activityCell;
				}),
				IsGroupingEnabled = true,
				HasUnevenRows = true,
				RowHeight = 150,

				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,

				BackgroundColor = Color.Transparent
			};

			// This binding has no source, so it resolves against the page's BindingContext set
			// below; the IsRefreshing binding names the view model directly, so the refresh
			// spinner follows IsBusy.
			activitiesListView.SetBinding(ListView.ItemsSourceProperty, new Binding { Path = "ActivityViewModels" });
			activitiesListView.SetBinding(ListView.IsRefreshingProperty, new Binding ("IsBusy", BindingMode.OneWay, source :_activitiesViewModel));
			activitiesListView.ItemSelected += ListViewOnItemSelected;

			Content = new StackLayout
			{
				Spacing = 0,
				Children = 
				{
					_dayFilterMenuView,
					activitiesListView
				}
			};

			BindingContext = _activitiesViewModel;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing ();

			showSelectPersonaMenu();

			if (Device.OS == TargetPlatform.Android && _didPushDetail) {
				Layout(_boundsBeforePush);
				// Cleared after one re-layout, so later appearances don't re-apply stale bounds.
				_didPushDetail = false;
			}
				
			UpdateActivitiesDistanceToCurrentLocation ();
		}

		async void showSelectPersonaMenu()
		{
			if(!Settings.DidShowSelectPersona)
			{
				var selectPersonaPage = new SelectPersonaPage ();
				selectPersonaPage.FilterCommand = _activitiesViewModel.FilterCommand;
				await Navigation.PushModalAsync (selectPersonaPage);
				// Set only after the push completes, so the persona menu is not pushed again on
				// later appearances.
				Settings.DidShowSelectPersona = true;
			}
		}

		public override void RefreshUI ()
		{
			Title = AppResources.CALLELORActivitiesListAndMapPageTitle;

			_dayFilterMenuView.RefreshUI ();
			// Re-applies the persisted date after the strip refreshes itself.
			_dayFilterMenuView.SelectedDate = Settings.SelectedActivityDateFilter;

			_activitiesViewModel.FilterActivitiesIfNeeded ();
		}

		async void UpdateActivitiesDistanceToCurrentLocation ()
		{
			await _activitiesViewModel.UpdateDistanceToCurrentLocationForAllActivities (false);
		}

		async void ListViewOnItemSelected (object sender, SelectedItemChangedEventArgs selectedItemChangedEventArgs)
		{
			// Clearing the selection below raises ItemSelected again with null; returning here
			// keeps that from pushing a page.
			if(selectedItemChangedEventArgs.SelectedItem == null)
				return;

			var activityViewModel = (ActivityViewModel)selectedItemChangedEventArgs.SelectedItem;

			if (Device.OS == TargetPlatform.Android)
			{
				_boundsBeforePush = Content.Bounds;
				_didPushDetail = true;
			}

			var page = new ActivityDetailPage()
			{
				BindingContext = activityViewModel,
			};
			await Navigation.PushAsync (page);

			var listView = sender as ListView;
			// Clearing the selection lets the same row be tapped again later.
			listView.SelectedItem = null;
		}

		void FilterActivitiesToolbarItemOnClicked(object sender, EventArgs eventArgs)
		{
			var filterPage = new ActivitySortAndFilterPage (true)
			{
				FilterCommand = _activitiesViewModel.FilterCommand
			};

			var nav = new CallelorNavigationPage (filterPage);
			Navigation.PushModalAsync (nav);
		}

		async Task loadActivities()
		{
			// Cached activities are loaded first, so the list can fill before the sync finishes.
			await _activitiesViewModel.LoadLocalActivities();
			await _activitiesViewModel.SyncActivities ().ConfigureAwait (false);
		}

	}
}
