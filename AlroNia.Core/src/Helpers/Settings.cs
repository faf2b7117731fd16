/*
 * Keeps the app's user settings and sync state in the platform settings store from
 * Refractored.Xam.Settings, so they persist between launches. Each property pairs a string key
 * with a fallback value, reads through GetValueOrDefault and writes through AddOrUpdateValue. Some
 * fallbacks are constants; others come from AppResources and are resolved on each read. DeviceId
 * has only a getter: it creates and stores its value the first time it is read. ActivitiesManager
 * uses the culture and last-modified values, and CallelorSettingsManager resets several values
 * when the culture changes.
 */
using System;
using Refractored.Xam.Settings;
using Refractored.Xam.Settings.Abstractions;
using static AlroNia.Core.Constants.SortAndFilter;

namespace AlroNia.Core.Helpers
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
		/// <summary>
		/// Resolves CrossSettings.Current on every access instead of caching it, so each property
		/// below uses whatever store is current when it is called.
		/// </summary>
		private static ISettings AppSettings
		{
			get
			{
				return CrossSettings.Current;
			}
		}

		#region Setting Constants

		/// <summary>
		/// Each key is the stored identity of its value: renaming a key string orphans what was
		/// saved under the old name, and the getter then returns its fallback.
		/// </summary>
		private const string ApplicationFirstLaunchDateSettingsKey = "application_first_launch_date_settings_key";
		/// <summary>
		/// default(DateTime) is DateTime.MinValue, which the getter returns until a launch date is
		/// written, so callers can compare against it to detect a first launch.
		/// </summary>
		private static readonly DateTime ApplicationFirstLaunchDateSettingsDefault = default(DateTime);

		private const string IbeaconNotificationsEnabledSettingsKey = "ibeacon_notifications_enabled_settings_key";
		private const bool IbeaconNotificationsEnabledSettingsDefault = true;

		private const string SelectedSortOptionSettingsKey = "selected_sort_option_settings_key";
		/// <summary>
		/// Comes from Constants.SortAndFilter through the using static import;
		/// ResetAllSettingsToDefault writes the same Distance value separately.
		/// </summary>
		private const Site.SortOptions SelectedSortOptionSettingsDefault = Site.SortOptions.Distance;

		private const string SelectedCategoryFilterSettingsKey = "selected_category_filter_settings_key";
		/// <summary>
		/// ResetAllSettingsToDefault writes this same literal on its own, so changing one without
		/// the other makes a reset differ from a fresh install.
		/// </summary>
		private const string SelectedCategoryFilterSettingsDefault = "Alle locaties";

		private const string ActivitiesListLastModifiedSettingsKey = "activitieslist_last_modified_settings_key";
		private const string ActivitiesListLastModifiedSettingsDefault = "";

		private const string CALLELORModeSelectedSettingsKey = "CALLELORMode_selected_settings_key";
		private const bool IDTWModeSelectedSettingsDefault = false;

		private const string SelectedActivityDateFilterSettingsKey = "selected_activity_date_filter_settings_key";
		private static readonly DateTime SelectedActivityDateFilterSettingsDefault = default(DateTime);

		/// <summary>
		/// These three filter keys have no constant fallback; their getters fall back to
		/// AppResources identifiers instead.
		/// </summary>
		private const string SelectedActivityCategoryFilterSettingsKey = "selected_activity_category_filter_settings_key";

		private const string SelectedActivityRegistrationFilterSettingsKey = "selected_activity_registraion_filter_settings_key";

		private const string SelectedActivityCostFilterSettingsKey = "selected_activity_cost_filter_settings_key";

		/// <summary>
		/// Holds a short culture code; UpdateAppCulture stores "nl" or "en", and the value feeds
		/// CultureInfo and the language query parameter of API requests.
		/// </summary>
		private const string SelectedCultureSettingsKey = "selected_culture_key";
		private const string SelectedCultureSettingsDefault = "nl";

		private const string LocationServicesEnabledSettingsKey = "location_services_enabled";

		private const bool LocationServicesEnabledSettingsDefault = true;

		private const string HasCallelorPrizeNotificationBeenScheduledSettingsKey = "callelor_prize_notification_scheduled";
		private const bool HasCallelorPrizeNotificationBeenScheduledSettingsDefault = false;

		private const string DidShowSelectPersonaSettingsKey = "did_show_select_persona_settings_key";
		private const bool DidShowSelectPersonaSettingsDefault = false;

		/// <summary>
		/// Has no fallback constant because the DeviceId getter generates and stores a value when
		/// none is found.
		/// </summary>
		private const string DeviceIdSettingsKey = "device_id";

		private const string BluetoothEnabledSettingsKey = "bluetooth_services_enabled";
		private const bool BluetoothEnabledSettingsDefault = true;


		#endregion

		/// <summary>
		/// Application first launch date.
		/// </summary>
		public static DateTime ApplicationFirstLaunchDate
		{
			get
			{
				return AppSettings.GetValueOrDefault<DateTime>(ApplicationFirstLaunchDateSettingsKey, ApplicationFirstLaunchDateSettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(ApplicationFirstLaunchDateSettingsKey, value);
			}
		}

		/// <summary>
		/// iBeacon notifications enabled.
		/// </summary>
		public static bool IbeaconNotificationsEnabled
		{
			get
			{
				return AppSettings.GetValueOrDefault(IbeaconNotificationsEnabledSettingsKey, IbeaconNotificationsEnabledSettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(IbeaconNotificationsEnabledSettingsKey, value);
			}
		}

        /// <summary>
        /// Selected sort option.
        /// </summary>
        public static Site.SortOptions SelectedSiteSortOption
        {
            get
            {
				return AppSettings.GetValueOrDefault(SelectedSortOptionSettingsKey, SelectedSortOptionSettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SelectedSortOptionSettingsKey, value);
            }
        }

        /// <summary>
        /// Activity category selected.
        /// </summary>
        public static string SelectedCategoryFilter
        {
            get
            {
				return AppSettings.GetValueOrDefault(SelectedCategoryFilterSettingsKey, SelectedCategoryFilterSettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SelectedCategoryFilterSettingsKey, value);
            }
        }
			
		/// <summary>
		/// API header
		/// </summary>
		public static string ActivitiesListLastModified
		{
			get
			{
				// Returns string.Empty when nothing is stored; SyncActivitiesList compares this
				// with the server's Last-Modified text, so on a first run any non-empty header
				// triggers a full download.
				return AppSettings.GetValueOrDefault(ActivitiesListLastModifiedSettingsKey, string.Empty);
			}
			set
			{
				// SyncActivitiesList writes this only after the list is replaced;
				// ResetAllSettingsToDefault sets it to null, so the next sync downloads again in
				// the newly selected language.
				AppSettings.AddOrUpdateValue(ActivitiesListLastModifiedSettingsKey, value);
			}
		}
			
		/// <summary>
		/// CALLELOR Mode selected.
		/// </summary>
		public static bool CALLELORModeSelected
		{
			get
			{
				return AppSettings.GetValueOrDefault(CALLELORModeSelectedSettingsKey, IDTWModeSelectedSettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(CALLELORModeSelectedSettingsKey, value);
			}
		}
			
		/// <summary>
		/// Activity date filter.
		/// </summary>
		public static DateTime SelectedActivityDateFilter
		{
			get
			{
				return AppSettings.GetValueOrDefault(SelectedActivityDateFilterSettingsKey, SelectedActivityDateFilterSettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(SelectedActivityDateFilterSettingsKey, value);
			}
		}
				
		/// <summary>
		/// Activity category selected filter.
		/// </summary>
		public static string SelectedActivityCategoryFilter
		{
			get
			{
				// The fallback is read from AppResources on each call, so with no stored value the
				// result follows the current AppResources.Culture.
				return AppSettings.GetValueOrDefault(SelectedActivityCategoryFilterSettingsKey, AppResources.CALLELORCategoryFilterAllID);
			}
			set
			{
				AppSettings.AddOrUpdateValue(SelectedActivityCategoryFilterSettingsKey, value);
			}
		}
			
		/// <summary>
		/// Activity registration selected filter.
		/// </summary>
		public static string SelectedActivityRegistrationFilter
		{
			get
			{
				return AppSettings.GetValueOrDefault(SelectedActivityRegistrationFilterSettingsKey, AppResources.CALLELORRegistrationFilterAllID);
			}
			set
			{
				AppSettings.AddOrUpdateValue(SelectedActivityRegistrationFilterSettingsKey, value);
			}
		}
			
		/// <summary>
		/// Activity cost selected filter.
		/// </summary>
		public static string SelectedActivityCostFilter
		{
			get
			{
				return AppSettings.GetValueOrDefault(SelectedActivityCostFilterSettingsKey, AppResources.CALLELORCostFilterAllID);
			}
			set
			{
				AppSettings.AddOrUpdateValue(SelectedActivityCostFilterSettingsKey, value);
			}
		}

		/// <summary>
		/// Selected culture.
		/// </summary>
		public static string SelectedCulture
		{
			get
			{
				// Reads "nl" when unset; ActivitiesManager sends this value as the language query
				// parameter, so it decides the language of the next downloaded activities.
				return AppSettings.GetValueOrDefault(SelectedCultureSettingsKey, SelectedCultureSettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(SelectedCultureSettingsKey, value);
			}
		}
			
		/// <summary>
		/// Location services enabled.
		/// </summary>
		public static bool LocationServicesEnabled
		{
			get
			{
				return AppSettings.GetValueOrDefault(LocationServicesEnabledSettingsKey, LocationServicesEnabledSettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(LocationServicesEnabledSettingsKey, value);
			}
		}
			
		/// <summary>
		/// CALLELOR Prize notification has been scheduled.
		/// </summary>
		public static bool HasCallelorPrizeNotificationBeenScheduled
		{
			get
			{
				return AppSettings.GetValueOrDefault(HasCallelorPrizeNotificationBeenScheduledSettingsKey, HasCallelorPrizeNotificationBeenScheduledSettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(HasCallelorPrizeNotificationBeenScheduledSettingsKey, value);
			}
		}
			
		/// <summary>
		/// Did the intro show the select persona.
		/// </summary>
		public static bool DidShowSelectPersona
		{
			get
			{
				return AppSettings.GetValueOrDefault(DidShowSelectPersonaSettingsKey, DidShowSelectPersonaSettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(DidShowSelectPersonaSettingsKey, value);
			}
		}
			
		/// <summary>
		/// Device Identifier.
		/// </summary>
		public static string DeviceId
		{
			get
			{
				// The first read finds an empty value, creates a GUID string, stores it and
				// returns it; later reads return that stored string, until the store is cleared
				// and a new one is made.
				var deviceId = AppSettings.GetValueOrDefault(DeviceIdSettingsKey, string.Empty);
				// IsNullOrEmpty treats a missing key, which yields the empty fallback, the same as
				// a stored null.
				if (string.IsNullOrEmpty(deviceId))
				{
					deviceId = System.Guid.NewGuid().ToString();
					AppSettings.AddOrUpdateValue(DeviceIdSettingsKey, deviceId);
				}
				return deviceId;
			}
		}

		/// <summary>
		/// Bluetooth services enabled.
		/// </summary>
		public static bool BluetoothServicesEnabled
		{
			get
			{
				// Reads true when unset, like the location services and iBeacon notification
				// flags.
				return AppSettings.GetValueOrDefault(BluetoothEnabledSettingsKey, BluetoothEnabledSettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(BluetoothEnabledSettingsKey, value);
			}
		}

    }
}   
