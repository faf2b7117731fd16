/*
 * Builds the flyout menu of a master-detail layout: a table with a header, a spacer and three
 * tappable item cells, plus a bottom strip that switches the app back to its TIE mode. Each item
 * tap calls NavigateToMenuItem with a fixed index. That method builds the item's page once, caches
 * it in a field and swaps it into the master-detail page's Detail, then closes the menu. The
 * injected repositories and services are never used by the menu itself; they are only handed on to
 * the pages built there. The item cell texts are set only in RefreshUI, which the base class runs
 * on each appearance, and not in the constructor.
 */
using AlroNia.Core;
using AlroNia.Core.Enums;
using AlroNia.Core.Managers;
using AlroNia.Core.Repositories;
using AlroNia.Core.Services;
using AlroNia.Core.ViewModels;
using AlroNia.Core.Web;
using AlroNia.Forms.Views;
using Xamarin.Forms;

namespace AlroNia.Forms.Pages
{
    public class CallelorMenuPage : CallelorContentPage
    {
        private readonly MasterDetailPage _masterDetailPage;
        private readonly RepositoriesContainer _repositoriesContainer;
        private readonly OAuth2WebClient _oAuth2WebClient;
        private readonly SurveyManager _surveyManager;
        private readonly IDialogService _dialogService;
        private readonly INotificationService _notificationService;
        private readonly IBeaconService _iBeaconService;
        private readonly CallelorSmartSpacesManager _callelorSmartSpacesManager;

        /// <summary>
        /// Detail pages built on first selection and reused afterwards, so each keeps its own
        /// navigation stack and view model across menu switches.
        /// </summary>
        private NavigationPage _programNavigationPage;
        private NavigationPage _programMapNavigationPage;
        /// <summary>
        /// Typed Page rather than NavigationPage because on platforms other than Android the about
        /// page is used as Detail without a navigation wrapper.
        /// </summary>
        private Page _aboutCALLELORPage;
        private NavigationPage _settingsNavigationPage;
        /// <summary>
        /// Index of the item currently in Detail; -1 means none, so the first NavigateToMenuItem
        /// call for any index always proceeds.
        /// </summary>
        private int _selectedMenuIndex;

        private readonly CallelorMenuViewCell _programMenuCell;
        private readonly CallelorMenuViewCell _aboutCALLELORMenuCell;
        private readonly CallelorMenuViewCell _settingsMenuCell;

        private readonly Button _goBackToTIEButton;
        private CallelorMenuHeaderViewCell _menuHeaderCell;

        /// <summary>
        /// Only stores the services and builds the menu UI; no detail page is created here, so
        /// Detail stays as the caller set it until an item is chosen.
        /// </summary>
        public CallelorMenuPage(MasterDetailPage masterDetailPage, RepositoriesContainer repositoriesContainer, IDialogService dialogService, OAuth2WebClient oAuth2WebClient,
            SurveyManager surveyManager, INotificationService notificationService, IBeaconService iBeaconService, CallelorSmartSpacesManager callelorSmartSpacesManager)
        {
            _masterDetailPage = masterDetailPage;
            _repositoriesContainer = repositoriesContainer;
            _dialogService = dialogService;
            _oAuth2WebClient = oAuth2WebClient;
            _surveyManager = surveyManager;
            _notificationService = notificationService;
            _iBeaconService = iBeaconService;
            _callelorSmartSpacesManager = callelorSmartSpacesManager;

            // Title is set here as well as in RefreshUI so the page has one before it first
            // appears.
            Title = AppResources.CALLELORMenuPageTitle;
            Icon = "callelorMenuButtonIcon.png";
            _selectedMenuIndex = -1;

            _menuHeaderCell = new CallelorMenuHeaderViewCell();

            _programMenuCell = new CallelorMenuViewCell("callelorMenuCellProgramIconn.png");
            // The indices 0, 1 and 2 must match the switch cases in NavigateToMenuItem; the header
            // and spacer cells get no handler.
            _programMenuCell.Tapped += (sender, args) => NavigateToMenuItem(0);

            _aboutCALLELORMenuCell = new CallelorMenuViewCell("callelorMenuCellAboutCALLELORIconn.png");
            _aboutCALLELORMenuCell.Tapped += (sender, args) => NavigateToMenuItem(1);

            _settingsMenuCell = new CallelorMenuViewCell("callelorMenuCellSettingsIconn.png");
            _settingsMenuCell.Tapped += (sender, args) => NavigateToMenuItem(2);

            // Empty ImageCell used only as a 30-unit gap between the header and the items.
            var spacingViewCell = new ImageCell { Height = 30 };

            var menu = new CallelorMenuTableView
            {
                HasUnevenRows = true,
                Root = new TableRoot
                {
                    new TableSection()
                    {
                        _menuHeaderCell,
                        spacingViewCell,
                        _programMenuCell,
                        _aboutCALLELORMenuCell,
                        _settingsMenuCell
                    }
                }
            };

            var ralrilioLabel = new RalrilioTypeFontLabel
            {
                YAlign = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };

            // Two spans in one label let the two words take different colours in the same font.
            var content = new FormattedString();
            content.Spans.Add(new Span { Text = "This is ", FontFamily = "Ralrilio-Type", FontSize = 14, ForegroundColor = Color.FromHex("e0282f") });
            content.Spans.Add(new Span { Text = "Ralrilio", FontFamily = "Ralrilio-Type", FontSize = 14, ForegroundColor = Color.Black });
            ralrilioLabel.FormattedText = content;

            var goBackToTieIcon = new Image {Source = "callelorMenuRedArrowImage.png", VerticalOptions = LayoutOptions.Center, HeightRequest = 25, WidthRequest = 25};

            var goBackToTieLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 5, 0, 0),
                HeightRequest = Device.OnPlatform(40,50,0),
                BackgroundColor = Color.FromHex("F7F7F7"),
                Children = { goBackToTieIcon, ralrilioLabel }
                
            };

            // The recognizer sits on the outer StackLayout, so a tap anywhere on the strip, not
            // only on the arrow or the label, triggers it.
            var tapGestureRecognizer = new TapGestureRecognizer(){ NumberOfTapsRequired = 1 };
            tapGestureRecognizer.Tapped += (sender, args) =>
            {
                // Casts the running Application to App, so this handler only works when the page
                // is hosted by that App class.
                var app = (App)Application.Current;
                app.NavigateToAppMode(Enums.AppMode.TIE, true);
            };

            goBackToTieLayout.GestureRecognizers.Add(tapGestureRecognizer);

            var layout = new StackLayout
            {
                Children =
                {
                    menu,
                    goBackToTieLayout
                }

            };

            Content = layout;
        }

        /// <summary>
        /// Rereads the resource strings on every appearance so the texts follow whatever
        /// AppResources returns at that moment, including after a language change made on the
        /// settings page.
        /// </summary>
        public override void RefreshUI()
        {
            Title = AppResources.CALLELORMenuPageTitle;
            _programMenuCell.Text = AppResources.CALLELORMenuPageProgramMenuCellText;
            _aboutCALLELORMenuCell.Text = AppResources.CALLELORMenuPageAboutCALLELORMenuCellText;
            _settingsMenuCell.Text = AppResources.CALLELORMenuPageSettingsMenuCellText;
        }

        /// <summary>
        /// Shows the page for the selected menu item, creating and caching its navigation page on first use
        /// </summary>
        public void NavigateToMenuItem(int menuIndex)
        {
            // Tapping the item already shown only closes the menu; the current Detail and its
            // navigation stack are left as they are.
            if (_selectedMenuIndex == menuIndex)
            {
                _masterDetailPage.IsPresented = false;

                return;
            }

            // Recorded before the switch, so an index outside 0 to 2 is stored but shows nothing
            // and leaves the menu open; a later tap on a valid index then proceeds normally.
            _selectedMenuIndex = menuIndex;

            switch (menuIndex)
            {
                case 0:
                    if (_programNavigationPage == null)
                    {
                        // One ActivitiesManager is shared by the list view model and, later, by
                        // the map page, because the map handler captures this local.
                        var activityManager = new ActivitiesManager(_repositoriesContainer);
                        var activitiesViewModel = new ActivitiesViewModel(activityManager, _dialogService, _callelorSmartSpacesManager, _iBeaconService);
                        var activitiesPage = new ActivitiesListPage(activitiesViewModel);

                        // The map page is built only on the first switch to the map and cached
                        // after that. Because _selectedMenuIndex stays 0 while the map is shown,
                        // tapping the program item in the menu only closes the menu and the map
                        // stays in Detail.
                        activitiesPage.SwitchToMapTapped += (sender, args) =>
                        {
                            if (_programMapNavigationPage == null)
                            {
                                var activitiesMapViewModel = new ActivitiesMapViewModel(activityManager);
                                var activitiesMapPage = new ActivitiesMapPage(activitiesMapViewModel, activityManager, _dialogService);
                                activitiesMapPage.SwitchToListTapped += (o, eventArgs) =>
                                {
                                    // _programNavigationPage is already set when this runs, since
                                    // the handler can only fire after the list page has been
                                    // assigned and shown.
                                    _masterDetailPage.Detail = _programNavigationPage;
                                    _masterDetailPage.IsPresented = false;
                                };

                                _programMapNavigationPage = new CallelorNavigationPage(activitiesMapPage);
                            }

                            _masterDetailPage.Detail = _programMapNavigationPage;
                            _masterDetailPage.IsPresented = false;
                        };

                        _programNavigationPage = new CallelorNavigationPage(activitiesPage);
                    }

                    _masterDetailPage.Detail = _programNavigationPage;
                    _masterDetailPage.IsPresented = false;
                    break;

                case 1:
                    if (_aboutCALLELORPage == null)
                    {
                        var page = new CallelorAboutPage();
                        // The about page's own back button reopens the menu instead of popping a
                        // navigation stack.
                        page.BackButtonClicked += (sender, args) => _masterDetailPage.IsPresented = true;

                        _aboutCALLELORPage = page;

                        // Only Android wraps the about page in a CallelorNavigationPage; elsewhere
                        // the bare page becomes Detail.
                        if (Device.OS == TargetPlatform.Android)
                        {
                            _aboutCALLELORPage = new CallelorNavigationPage(page);
                        }
                    }

                    _masterDetailPage.Detail = _aboutCALLELORPage;
                    _masterDetailPage.IsPresented = false;
                    break;

                case 2:
                    if (_settingsNavigationPage == null)
                    {
                        var settingsManager = new CallelorSettingsManager(_repositoriesContainer);
                        // IRateApp is resolved through DependencyService when the settings page is
                        // first built, not injected like the other services.
                        var settingsPage = new CallelorSettingsPage(settingsManager, DependencyService.Get<IRateApp>(), _surveyManager);

                        _settingsNavigationPage = new CallelorNavigationPage(settingsPage);
                    }

                    // Every valid branch ends by closing the menu so the chosen page is visible.
                    _masterDetailPage.Detail = _settingsNavigationPage;
                    _masterDetailPage.IsPresented = false;
                    break;
            }
        }
    }
}
