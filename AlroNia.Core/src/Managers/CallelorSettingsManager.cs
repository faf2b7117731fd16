using System.Globalization;
using AlroNia.Core.Repositories;
using AlroNia.Core.Services;
using Xamarin.Forms;

namespace AlroNia.Core.Managers
{
	/// <summary>
	/// Applies user choices from the settings screen and pushes their side effects to the rest of
	/// the app.
	/// </summary>
	public class CallelorSettingsManager
	{
		private readonly RepositoriesContainer _repositoriesContainer;

		public CallelorSettingsManager(RepositoriesContainer repositoriesContainer)
		{
			_repositoriesContainer = repositoriesContainer;
		}

		/// <summary>
		/// Called when the user changes the app culture in settings.
		/// Resets all user settings to their default.
		/// </summary>
		/// <param name="culture">New culture.</param>
		public void UpdateAppCulture(string culture)
		{
			// Display names other than these two leave the stored culture unchanged, but settings
			// are still reset and listeners still notified.
			if (culture == "Nederlands")
			{
				Helpers.Settings.SelectedCulture = "nl";
			}
			else if (culture == "English")
			{
				Helpers.Settings.SelectedCulture = "en";
			}
			// Resource strings read after this point use the new language, so it must precede the
			// reset that reads filter IDs from AppResources.
			AppResources.Culture = new CultureInfo(Helpers.Settings.SelectedCulture);

			// because app culture has changed, we reset all of the user settings to defaults
			ResetAllSettingsToDefault();

			// send a message to all listeners (to reload the pages)
			MessagingCenter.Send(this, "DidChangeAppCulture");
		}

		public void ResetAllSettingsToDefault()
		{
			// Clearing the timestamp forces the next list sync to download activities in the new
			// language.
			Helpers.Settings.ActivitiesListLastModified = null;
			Helpers.Settings.SelectedSiteSortOption = Constants.SortAndFilter.Site.SortOptions.Distance;
			Helpers.Settings.SelectedCategoryFilter = "Alle locaties";
			Helpers.Settings.SelectedActivityCategoryFilter = AppResources.CALLELORCategoryFilterAllID;
			Helpers.Settings.DidShowSelectPersona = false;
			Helpers.Settings.SelectedActivityRegistrationFilter = AppResources.CALLELORRegistrationFilterAllID;
			Helpers.Settings.SelectedActivityCostFilter = AppResources.CALLELORCostFilterAllID;
		}

		public void HandleiBeaconNotificationSettingChange(bool newValue)
		{
			Helpers.Settings.IbeaconNotificationsEnabled = newValue;
			var notificationService = DependencyService.Get<INotificationService>();
			// The service gets the repositories before either call, because rescheduling needs the
			// stored activities.
			notificationService.RepositoriesContainer = _repositoriesContainer;
			if (Helpers.Settings.IbeaconNotificationsEnabled)
			{
				notificationService.RescheduleAllPendingNotifications();
			}
			else
			{
				notificationService.DeleteAllPendingNotifications();
			}
		}
	}
}
