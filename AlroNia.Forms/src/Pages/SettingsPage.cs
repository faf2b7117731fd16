/*
 * Settings screen built as a single table section holding a header, a switch for beacon
 * notifications stored in Settings, rows for a survey, rating the app and sending feedback by
 * email, and a row that opens a web page. A further row that switches the app into CALLELOR mode
 * is added only when the current time falls inside the configured CALLELOR window. That check runs
 * once, when the page is built. The switch is re-read from Settings each time the page appears.
 */
namespace AlroNia.Forms.Pages
{
    using System;
    using Core.Configuration;
    using Core.Managers;
    using Core.Repositories;
    using Core.Services;
    using Forms.Views;
    using XLabs.Platform.Services.Email;
    using Xamarin.Forms;
    using Core.Helpers;
    using Core.Enums;
    using Settings = Core.Helpers.Settings;

    public class SettingsPage : ContentPage
    {
        private readonly IRateApp _rateAppService;

        private readonly SettingsSwitchViewCell _iBeaconNotificationsSettingsCell;

        public SettingsPage(IRateApp rateAppService)
        {
            _rateAppService = rateAppService;

            Title = "Instellingen";
            BackgroundImage = "whitePatternBackgroundImage.png";
            var tableRoot = new TableRoot();

            var tableSection = new TableSection();

            _iBeaconNotificationsSettingsCell = new SettingsSwitchViewCell("Notificaties aan/uit", "ibeaconNotificationsEnabledSettingsIcon.png");
            // The handler is attached before the stored value is assigned, so setting IsToggled
            // may raise Toggled and write the same value back to Settings.
            _iBeaconNotificationsSettingsCell.Toggled += IBeaconNotificationsSettingsCellOnToggled;
            _iBeaconNotificationsSettingsCell.IsToggled = Core.Helpers.Settings.IbeaconNotificationsEnabled;

            var surveySettingsCell = new SettingsImageCell("Survey", "surveySettingsIcon.png");
            surveySettingsCell.Tapped += SurveySettingsCellOnTapped;
            
            var rateAppSettingsCell = new SettingsImageCell("Beoordeel app", "rateAppSettingsIcon.png");
            rateAppSettingsCell.Tapped += RateAppSettingsCellOnTapped;

            var feedbackSettingsCell = new SettingsImageCell("Feedback", "feedbackSettingsIcon.png");
            feedbackSettingsCell.Tapped += FeedbackSettingsCellOnTapped;

            var poweredByTaltetraCell = new PoweredByTaltetraViewCell();
            poweredByTaltetraCell.Tapped += PoweredByTaltetraCellOnTapped;

            tableSection.Add(new SettingsHeaderViewCell());
            tableSection.Add(_iBeaconNotificationsSettingsCell);
            tableSection.Add(surveySettingsCell);
            tableSection.Add(rateAppSettingsCell);
            tableSection.Add(feedbackSettingsCell);
            tableSection.Add(poweredByTaltetraCell);

            tableRoot.Add(tableSection);

            var startTime = ConfigurationManager.Current.CALLELORStartTime;
            var endTime = ConfigurationManager.Current.CALLELOREndTime;
            var now = DateTime.Now;
            // Both bounds are inclusive; because this runs only in the constructor, a page built
            // before the window opens never shows the row.
            var campaignMode = now >= startTime && now <= endTime;
            if (campaignMode)
            {
                var goToCallelorCell = new SettingsImageCell("Dutch Technology Week", "goToCALLELORSettingsIcon.png");
                goToCallelorCell.Tapped += (sender, args) =>
                {
                   var app = (App) Application.Current; 
                   app.NavigateToAppMode(Enums.AppMode.CALLELOR, true);
                };

                // The section holds six cells at this point, so index 5 places the row after
                // feedback and before the last cell.
                tableSection.Insert(5, goToCallelorCell);   
            }

            var tableView = new TableView
                            {
                                Intent = TableIntent.Data,
                                HasUnevenRows = true,
                                Root = tableRoot,
                                BackgroundColor = Color.Transparent
                            };

            Content = tableView;
        }

        private void IBeaconNotificationsSettingsCellOnToggled(object sender, ToggledEventArgs toggledEventArgs)
        {
            // Persists the switch state on every toggle, so no separate save step is needed.
            Core.Helpers.Settings.IbeaconNotificationsEnabled = toggledEventArgs.Value;
        }

        private void PoweredByTaltetraCellOnTapped(object sender, EventArgs eventArgs)
        {
            // Pushed onto the current navigation stack, unlike the survey, which is shown modally.
            var webViewPage = new WebViewPage("http://www.vendor.example") {Title = "Taltetra"};
            Navigation.PushAsync(webViewPage);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resyncs the switch with Settings so that a change made while the page was hidden is
            // shown.
            _iBeaconNotificationsSettingsCell.IsToggled = Core.Helpers.Settings.IbeaconNotificationsEnabled;
        }

        private void FeedbackSettingsCellOnTapped(object sender, EventArgs eventArgs)
        {
            var emailService = DependencyService.Get<IEmailService>();
            // When no mail can be sent, the tap does nothing.
            if (emailService.CanSend)
            {
                emailService.ShowDraft("Feedback over This is Ralrilio app", "Heb je feedback over deze app. laat ons dan weten wat je dindt!", false, "support@vendor.example", null);
            }
        }

        private void RateAppSettingsCellOnTapped(object sender, EventArgs eventArgs)
        {
            _rateAppService.ShowRateApp();
        }

        private void SurveySettingsCellOnTapped(object sender, EventArgs eventArgs)
        {
            // Each tap builds a new repository container and survey manager from the platform
            // SQLite service, then shows the survey modally inside its own navigation page.
            var repo = new RepositoriesContainer(DependencyService.Get<ISqlite>());
            var surveyManager = new SurveyManager(repo);
            var surveyPage = new SurveyPage(surveyManager);
            var navigationPage = new TIENavigationPage(surveyPage);
            Navigation.PushModalAsync(navigationPage);
        }
    }
}
