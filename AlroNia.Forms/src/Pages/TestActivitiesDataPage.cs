/*
 * Builds a test page with three buttons and a scrollable label. Each button clears the label and
 * then calls into the shared ActivitiesManager to delete all local activities, list them, or sync
 * the remote list to disk. Delete and sync await the manager and then show a confirmation alert.
 * Listing writes a count and the activity titles into the label.
 */
using System;
using System.Linq;
using AlroNia.Core;
using AlroNia.Core.Managers;
using Xamarin.Forms;

namespace AlroNia.Forms.Pages
{
	public partial class TestActivitiesDataPage : ContentPage
	{

		private readonly Label _label;

		private readonly ActivitiesManager _activitiesManager;

		public TestActivitiesDataPage(ActivitiesManager activitiesManager)
		{
			_activitiesManager = activitiesManager;

			var deleteAllLocalActivitiesButton = new Button
			{
				Text = "Delete all local activities",
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			deleteAllLocalActivitiesButton.Clicked += async (sender, args) =>
			{
				clearLabel();
				await deleteAllLocalActivities();
				// Shown only after the deletion task completes; if that task throws, the alert is
				// skipped.
				await DisplayAlert("Done", "Deleted all local activities", "Ok");
			};
			var getLocalActivitiesButton = new Button
			{
				Text = "Get local activities",
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			// This handler is synchronous because getLocalActivities is async void and cannot be
			// awaited, so the label fills in later, once the manager call completes.
			getLocalActivitiesButton.Clicked += (sender, args) =>
			{
				clearLabel();
				getLocalActivities();
			};
			var syncActivitiesButton = new Button
			{
				Text = "Sync activities",
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			syncActivitiesButton.Clicked += async (sender, args) =>
			{
				clearLabel();
				await syncActivities();
				await DisplayAlert("Done", "Synched remote activities to disk", "Ok");
			};
			_label = new Label
			{
				Text = "Test data page",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};

			var scrollView = new ScrollView
			{
				Content = _label
			};

			Content = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = { deleteAllLocalActivitiesButton, getLocalActivitiesButton, syncActivitiesButton, scrollView }
			};
		}

		async private System.Threading.Tasks.Task syncActivities()
		{
			await _activitiesManager.SyncActivitiesList();
		}

		async private System.Threading.Tasks.Task deleteAllLocalActivities()
		{
			await _activitiesManager.DeleteAllActivities();
		}

		async private void getLocalActivities()
		{
			var activities =
				(await _activitiesManager.GetLocalActivities()).ToList();
			// Two activities titled A and B give "Count = 2 \n A\nB". With no activities, the join
			// is empty and only the count line remains.
			_label.Text = "Count = " + activities.Count + " \n " +
			              String.Join("\n", activities.Select(s => s.Title));
		}

		private void clearLabel()
		{
			_label.Text = string.Empty;
		}
	}
}
