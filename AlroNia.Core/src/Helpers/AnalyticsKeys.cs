/*
 * Defines a fixed set of analytics key names as static readonly string fields. Each value is read
 * at run time rather than copied into callers as a constant would be, so changing a value here
 * takes effect without rebuilding code that refers to it.
 */
namespace AlroNia.Core.Helpers
{
	/// <summary>
	///     Analytics tag keys.
	/// </summary>
	public static class AnalyticsKeys
	{
        public static readonly string AppInitialized = "AppInitialized";
		public static readonly string ActivityList = "ActivityList";
		public static readonly string ActivityDetail = "ActivityDetail";
		public static readonly string HealthActivityDetail = "HealthActivityDetail";
		/// <summary>
		/// This is the one key whose value ("InfoPage") differs from its field name, so code that
		/// matches on values must not assume the two are the same.
		/// </summary>
		public static readonly string InfoPageRequested = "InfoPage";
		public static readonly string InfoPageLinkRequested = "InfoPageLinkRequested";
		public static readonly string SelectedCategoryFilter = "SelectedCategoryFilter";
		public static readonly string SelectedRegistrationFilter = "SelectedRegistrationFilter";
		public static readonly string SelectedCostFilter = "SelectedCostFilter";
        public static readonly string SelectedDateFilter = "SelectedDateFilter";
        public static readonly string SelectedBeemarkFilter = "SelectedBeemarkFilter";
		public static readonly string RegisterClicked = "RegisterClicked";
		public static readonly string QRScanned = "QRScanned";
        public static readonly string BeaconScanned = "BeaconScanned";
		public static readonly string NumberOfActivitiesOfTheDay = "NumberOfActivitiesOfTheDay";
        public static readonly string QuickstartInitiated = "QuickstartInitiated";
        public static readonly string QuickstartPushNotificationActionButton = "QuickstartPushNotificationActionButton";
        public static readonly string QuickstartFinalTakeover = "QuickstartFinalTakeover";
        public static readonly string StartKeyDate = "StartKeyDate";
        public static readonly string TabBarTabClicked = "TabBarTabClicked";
        public static readonly string TwitterFeedOpened = "TwitterFeedOpened";
        public static readonly string MenuTabFeedViewed = "MenuTabFeedViewed";
        public static readonly string MenuTabInfoPagePressed = "MenuTabInfoPagePressed";
        public static readonly string MenuTabRegisteredActivitiesPressed = "MenuTabRegisteredActivitiesPressed";
        public static readonly string MenuTabSettingsPressed = "MenuTabSettingsPressed";
        /// <summary>
        /// This value has no trailing punctuation or suffix, like every other key in the class.
        /// </summary>
        public static readonly string StartBeaconAndLocationMonitoring = "StartBeaconAndLocationMonitoring"; 
	}

}
