/*
 * Builds the shared services for the app and chooses which of two navigation shells to show. The
 * constructor runs Init first. Init creates the repositories over the platform ISqlite service,
 * one OAuth2 web client and the managers that every page shares, then wires the platform lifetime
 * events. setUpAppNavigation then picks a shell from the configured event time window and the
 * stored mode flag. NavigateToAppMode replaces MainPage with either a three-tab page or a
 * master-detail menu page and saves the mode. The public methods show alerts, surveys and web
 * pages modally over whatever MainPage currently is.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using ExternalMaps.Plugin;
using Geolocator.Plugin;
using AlroNia.Core.ViewModels;
using AlroNia.Forms.Pages;
using Xamarin.Forms;
using AlroNia.Forms.Services;
using AlroNia.Core.Web;
using AlroNia.Core.Repositories;
using AlroNia.Core.Managers;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Email;
using AlroNia.Core;
using AlroNia.Core.Configuration;
using AlroNia.Core.Enums;
using AlroNia.Core.Services;
using AlroNia.Core.Helpers;
using XLabs.Platform.Mvvm;
using XLabs;
using AlroNia.Core.InAppAnalytics;

namespace AlroNia.Forms
{
	public class App : Application
	{
		/// <summary>
		/// One client instance is shared by SitesManager, CallelorSmartSpacesManager and the menu
		/// page.
		/// </summary>
		private OAuth2WebClient _oAuth2WebClient;
		private RepositoriesContainer _repositoriesContainer;

		private SitesManager _sitesManager;
		private SurveyManager _surveyManager;
        private INotificationService _notificationService;
        private IBeaconService _iBeaconService;
		private DialogService _dialogService;
        private CallelorSmartSpacesManager _callelorSmartSpacesManager;

		/// <summary>
		/// Stays null until setUpTIENavigation runs; showSurveyReminderIfNeeded does nothing while
		/// it is null.
		/// </summary>
		private TabbedPage _tabbedPage;
		/// <summary>
		/// A new instance is assigned each time setUpCALLELORNavigation runs.
		/// </summary>
		public MasterDetailPage MasterDetailPage;

		public App()
		{
			Init();
			setUpAppNavigation();
			// MainPage is set by setUpAppNavigation on every path, so it must run before this
			// subscription. The handler stays on the first page only; the welcome page's city choice
			// asks for the survey reminder itself, a later mode switch from the menus does not.
			MainPage.Appearing += MainPageOnAppearing;
		}


		private void Init()
		{
            // This is set first so that every AppResources string read later, including alert
            // texts, uses the stored culture.
            AppResources.Culture = new CultureInfo(Settings.SelectedCulture);

			var sqlite = DependencyService.Get<ISqlite>();
			// The container must exist before the managers, which take it in their constructors.
			_repositoriesContainer = new RepositoriesContainer(sqlite);
			_oAuth2WebClient = new OAuth2WebClient();
			_sitesManager = new SitesManager(_oAuth2WebClient, _repositoriesContainer);
			_surveyManager = new SurveyManager(_repositoriesContainer);

			_notificationService = DependencyService.Get<AlroNia.Core.Services.INotificationService>();
            _dialogService = new DialogService();

			_iBeaconService = DependencyService.Get<AlroNia.Core.Services.IBeaconService>();
            _callelorSmartSpacesManager = new CallelorSmartSpacesManager(_oAuth2WebClient, _repositoriesContainer, _notificationService);
			// The beacon service gets the same manager instance that the menu page receives later.
			_iBeaconService.CallelorSmartSpacesManager = _callelorSmartSpacesManager;

			var xamarinInsightsApiKey = ConfigurationManager.Current.XamarinInsightsApiKey;
			var analyticsInitializer = DependencyService.Get<IInitializeXamarinInsights>();
			analyticsInitializer.Init (xamarinInsightsApiKey);

			// Lifetime events
			var app = Resolver.Resolve<IXFormsApp>();
			// When no IXFormsApp is resolved, Init returns here. The lifetime handlers, the
			// resolves below and the one-time prize notification are then all skipped.
			if (app == null)
			{
				return;
			}

			app.Closing += (object o, EventArgs e) => { };
			app.Error += (object o, EventArgs e) => { };
			app.Initialize += (object o, EventArgs e) => { };
			app.Resumed += Resumed;
			app.Rotation += (object o, XLabs.EventArgs<XLabs.Enums.Orientation> e) => { };
			app.Startup += Startup;
			app.Suspended += (object o, EventArgs e) => { };

			Resolver.Resolve<IDependencyContainer>();

			Resolver.Resolve<IEmailService>();
			Resolver.Resolve<IDevice>();

			// The stored flag keeps the prize notification from being scheduled again on later
			// launches.
			if (!Settings.HasCallelorPrizeNotificationBeenScheduled)
			{
				_notificationService.SchedulePrizeNotification();
				Settings.HasCallelorPrizeNotificationBeenScheduled = true;
			}
		}

		/// <summary>
		/// Runs on each platform resume event and re-checks both radios against their stored
		/// states.
		/// </summary>
		private void Resumed(object sender, EventArgs eventArgs)
		{
			VerifyLocationServicesAreEnabled();
            VerifyBluetoothIsEnabled();
		}

		private void MainPageOnAppearing(object sender, EventArgs eventArgs)
		{
			showSurveyReminderIfNeeded();
		}

		private void Startup(object sender, EventArgs eventArgs)
		{
			resetApplicationFilterSettings();

		}

		private void resetApplicationFilterSettings()
		{
			// Each startup restores the default sort and filters, so choices from a previous run
			// do not carry over.
			Settings.SelectedSiteSortOption = Core.Constants.SortAndFilter.Site.SortOptions.Distance;
			Settings.SelectedCategoryFilter = "Alle locaties"; //default text
            Settings.SelectedActivityCostFilter = AppResources.CALLELORCostFilterAllID;
            Settings.SelectedActivityRegistrationFilter = AppResources.CALLELORRegistrationFilterAllID;
		}

		private void setUpAppNavigation()
		{
            var eventStartDate = ConfigurationManager.Current.CALLELORStartTime;
            var eventEndDate = ConfigurationManager.Current.CALLELOREndTime;
          
            DateTime currentDateTime = DateTime.Now;

            // Both ends of the window are inclusive, so a moment equal to the end time still
            // counts as inside it. Outside the window the app always opens in TIE mode.
            if(currentDateTime >= eventStartDate && currentDateTime <= eventEndDate) //current event timeframe
            {
                // NavigateToAppMode writes this flag. After the user picks CALLELOR on the welcome
                // page, the next launch inside the window opens the menu shell directly.
                if (Settings.CALLELORModeSelected)
                {
                    NavigateToAppMode(Core.Enums.Enums.AppMode.CALLELOR, false);
                }
                else
                {
                    var welcomePage = new CallelorWelcomePage();
					welcomePage.DidSelectAppModeEventHandler += (sender, args) => {
                        if(args.SelectedAppMode == Core.Enums.Enums.AppMode.TIE)
						{
							NavigateToAppMode(Core.Enums.Enums.AppMode.TIE, true);
							// Choosing the city starts city mode, where the survey reminder belongs;
							// MainPageOnAppearing stays on this welcome page.
							showSurveyReminderIfNeeded();
						}
                        else if(args.SelectedAppMode == Core.Enums.Enums.AppMode.CALLELOR)
						{
							NavigateToAppMode(Core.Enums.Enums.AppMode.CALLELOR, true);
						}
					};
					MainPage = welcomePage;
                }
            }
            else
            {
                NavigateToAppMode(Core.Enums.Enums.AppMode.TIE, false);
            }
		}


		/// <summary>
		/// Each call builds fresh pages and view models and keeps the tab page in _tabbedPage so
		/// the survey reminder can show alerts on it.
		/// </summary>
		private Page setUpTIENavigation()
		{
			var viewModel = new SitesViewModel(_sitesManager);
			var sitesListPage = new SitesListPage(viewModel, _sitesManager, _repositoriesContainer);
			var sitesNavigationPage = new TIENavigationPage(sitesListPage) 
			{
				Title = "Locaties"
			};

			var offersViewModel = new OffersViewModel(_repositoriesContainer);
			var offersListPage = new OffersListPage(offersViewModel);
			var offersNavigationPage = new TIENavigationPage(offersListPage)
			{
				Title = "Aanbiedingen"
			};

			var settingsPage = new SettingsPage(DependencyService.Get<AlroNia.Core.Services.IRateApp>());
			var settingsNavigationPage = new TIENavigationPage(settingsPage)
			{
				Title = "Instellingen"
			};

			_tabbedPage = new TabbedPage();
			_tabbedPage.Children.Add(sitesNavigationPage);
			_tabbedPage.Children.Add(offersNavigationPage);
			_tabbedPage.Children.Add(settingsNavigationPage);

			return _tabbedPage;
		}

		private Page setUpCALLELORNavigation()
		{
			MasterDetailPage = new MasterDetailPage ();

			// The menu page receives the master-detail page it sits in, along with the shared
			// services.
			var menuPage = new CallelorMenuPage (MasterDetailPage, _repositoriesContainer, _dialogService, _oAuth2WebClient, _surveyManager, _notificationService, _iBeaconService, _callelorSmartSpacesManager);
			MasterDetailPage.Master = menuPage;

			// The menu is refreshed each time it is opened or closed.
			MasterDetailPage.IsPresentedChanged += (sender, args) => {
				menuPage.RefreshUI();
			};
				
			// The first menu entry is selected before the shell is returned and becomes MainPage.
			menuPage.NavigateToMenuItem (0);
			return MasterDetailPage;
		}

        /// <summary>
        /// Saves the mode flag before building the shell, then swaps MainPage. Only TIE and
        /// CALLELOR build a page here.
        /// </summary>
        public void NavigateToAppMode(Core.Enums.Enums.AppMode appMode, bool animated = true)
        {
            Page newPage = null;

            switch (appMode)
            {
                case Core.Enums.Enums.AppMode.TIE:
					Settings.CALLELORModeSelected = false;
					newPage = setUpTIENavigation();
                    break;
                case Core.Enums.Enums.AppMode.CALLELOR:
					Settings.CALLELORModeSelected = true;
					newPage = setUpCALLELORNavigation();
                    break;
            }

            MainPage = newPage;
        }

		protected override void OnStart()
		{
            // Only the first launch records a date; see setFirstAppLaunchDate.
            setFirstAppLaunchDate();
		}

		protected override void OnSleep()
		{

		}

		protected override void OnResume()
		{

		}

		private async void VerifyLocationServicesAreEnabled()
		{
			// When the device reports no geolocation, nothing is checked and the stored state is
			// left unchanged.
			if (CrossGeolocator.Current.IsGeolocationAvailable)
			{
				var previousIsLocationServicesState = Settings.LocationServicesEnabled;
				var newIsLocationServicesState = CrossGeolocator.Current.IsGeolocationEnabled;

				// The alert appears only on a change to disabled. A stored true with a current
				// false shows it, but a stored false with a current false does not, so the user is
				// not told again on every resume.
				if(previousIsLocationServicesState != newIsLocationServicesState && newIsLocationServicesState == false)
				{
					await _dialogService.DisplayAlert (AppResources.LocationServicesUnavailableAlertTitle, 
						AppResources.LocationServicesUnavailableAlertMessage,
						AppResources.GenralOkAction);
				}

				// The current state is stored on every check, so the next resume compares against
				// it.
				Settings.LocationServicesEnabled = newIsLocationServicesState;
			}
		}

        private async void VerifyBluetoothIsEnabled()
        {
            var previousBluetoothEnabled = Settings.BluetoothServicesEnabled;
            var bluetoothEnabled = _iBeaconService.IsBluetoothEnabled();

            // Same transition rule as the location check: the alert appears only when the stored
            // value was true and Bluetooth is now off.
            if (previousBluetoothEnabled != bluetoothEnabled && bluetoothEnabled == false)
            {
                await _dialogService.DisplayAlert(AppResources.BluetoothUnavailableAlertTitle,
                                                   AppResources.BluetoothUnavailableAlertMessage,
                                                   AppResources.GenralOkAction);
            }

            Settings.BluetoothServicesEnabled = bluetoothEnabled;
        }
			
        private void setFirstAppLaunchDate()
        {
			// default(DateTime) marks a date that was never set, so later launches keep the first
			// recorded date.
			if(Settings.ApplicationFirstLaunchDate == default(DateTime))
			{
				Settings.ApplicationFirstLaunchDate = DateTime.Now;
			}
        }

        public async void showSurveyReminderIfNeeded()
		{
            
			// Two conditions must hold: the survey manager asks for a reminder, and the TIE tab
			// page has been built.
			if (_surveyManager.ShouldShowSurvey())
			{
                if(_tabbedPage != null)
				{
					var shouldShowSurvey = await _tabbedPage.DisplayAlert("Beoordeel Ralrilio", "Take this super awesome survey", "Ok", "Cancel");

					// The reminder is marked as shown once the alert closes, whichever button was
					// chosen.
					_surveyManager.HasSurveyReminderBeenShown = true;

					if (shouldShowSurvey == true)
					{
						var surveyPage = new SurveyPage(_surveyManager);
						var surveyNavigationPage = new TIENavigationPage(surveyPage);
						await _tabbedPage.Navigation.PushModalAsync(surveyNavigationPage);
					}
				}
			}
		}

        public async Task ShowCALLELORSurvey(int callelorSmartSpaceId)
        {
            // Opens the survey for the given smart space id as a modal page over the current
            // MainPage, whichever shell that is.
            var surveyPage = new CallelorSurveyPage(callelorSmartSpaceId, _surveyManager);
            var surveyNavigationPage = new CallelorNavigationPage(surveyPage);

            await MainPage.Navigation.PushModalAsync(surveyNavigationPage);
        }

		public void DisplayWebView(string url)
		{
			var page = new WebViewPage (url);
			var nav = new CallelorNavigationPage (page);
			// The toolbar item closes the web view by popping the modal from MainPage's
			// navigation.
			nav.ToolbarItems.Add (new ToolbarItem {
				Icon = "callelorCancelNavigationBarIcon.png",
				Command = new Command(() => {
					MainPage.Navigation.PopModalAsync();
				})
			});

			MainPage.Navigation.PushModalAsync (nav);
		}

        public async void DisplayAlertForNotification(string title, 
                                                      string message, 
                                                      bool showCancel = false,
                                                      Action okAction = null)
        {
			// okAction runs only in the two-button form, and only when the user picks OK; the
			// single-button form ignores it.
			if (showCancel == true)
			{
				var answer = await _dialogService.DisplayAlert (title, message, AppResources.GenralOkAction, AppResources.GeneralCancelAction);
				if (answer && okAction != null)
				{
					okAction ();
				}
			} 
			else
			{
				await _dialogService.DisplayAlert (title, message, AppResources.GenralOkAction);
			}
		}
	}
}
