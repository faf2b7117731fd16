/*
 * Settings screen built as one table with a notifications switch, rate-app and feedback rows, a
 * language picker and a powered-by cell. Switch changes and language choices go to
 * CallelorSettingsManager, while rating and email go through platform services. RefreshUI runs on
 * each appearance and again after a language pick, and it rewrites every text from AppResources.
 * It also sets the shown language name from Settings.SelectedCulture.
 */
using System;
using AlroNia.Core.Managers;
using AlroNia.Core.Repositories;
using AlroNia.Core;
using AlroNia.Core.Helpers;
using AlroNia.Core.Services;
using AlroNia.Forms.Pages;
using AlroNia.Forms.Views;
using Xamarin.Forms;
using XLabs.Platform.Services.Email;

namespace AlroNia.Forms.Pages
{
    public class CallelorSettingsPage : CallelorContentPage
    {
        private readonly CallelorSettingsManager _settingsManager;
        private readonly IRateApp _rateAppService;
        private readonly CallelorSettingsLocalizationCell _localizationCell;
        private readonly CallelorSettingsSwitchViewCell _iBeaconNotificationsSettingsCell;
        private readonly CallelorSettingsViewCell _rateAppCell;
        private readonly CallelorSettingsViewCell _feedbackCell;

        private readonly CallelorSettingsHeaderViewCell _headerCell;

        public CallelorSettingsPage(CallelorSettingsManager settingsManager, IRateApp rateAppService, SurveyManager surveyManager)
        {
            _settingsManager = settingsManager;
            _rateAppService = rateAppService;

            _headerCell = new CallelorSettingsHeaderViewCell();

            _iBeaconNotificationsSettingsCell = new CallelorSettingsSwitchViewCell()
            {
                On = Settings.IbeaconNotificationsEnabled,
                Height = 50,
            };
            _iBeaconNotificationsSettingsCell.OnChanged += (sender, args) => _settingsManager.HandleiBeaconNotificationSettingChange(args.Value);

            _rateAppCell = new CallelorSettingsViewCell
            {
                Height = 50,
            };
            _rateAppCell.Tapped += (object sender, EventArgs args) => _rateAppService.ShowRateApp();

            _feedbackCell = new CallelorSettingsViewCell
            {
                Height = 50,
            };
            _feedbackCell.Tapped += FeedbackCellOnTapped;

            _localizationCell = new CallelorSettingsLocalizationCell
            {
                Height = 50,
            };
            _localizationCell.Tapped += LocalizationCellOnTapped;

            var poweredByCell = new CallelorPoweredByViewCell();
            // Links open inside the app on this page's navigation stack, which works because the
            // page sits in a CallelorNavigationPage.
            poweredByCell.UrlTapped += UrlTapped;

            var content = new TableView
            {
                Intent = TableIntent.Data,
                HasUnevenRows = true,
                Root = new TableRoot
                {
                    new TableSection
                    {
                        _headerCell,
                        _iBeaconNotificationsSettingsCell,
                        _rateAppCell,
                        _feedbackCell,
                        _localizationCell,
                        poweredByCell
                    }
                }
            };

            Content = content;
        }

        public override void RefreshUI()
        {
            Title = AppResources.CALLELORSettingsPageTitle;

            _headerCell.HeaderText = AppResources.CALLELORSettingsPageHeaderText;
            _iBeaconNotificationsSettingsCell.Text = AppResources.CALLELORSettingsPageiBeaconNotifitionsCellText;
            _rateAppCell.Text = AppResources.CALLELORSettingsPageRateAppCellText;
            _feedbackCell.Text = AppResources.CALLELORSettingsPageFeedbackCellText;
            _localizationCell.Text = AppResources.CALLELORSettingsPageLocalizationCellText;

            // Only the cultures nl and en map to a display name; any other value leaves the
            // previous LocalizationText unchanged.
            if (Settings.SelectedCulture == "nl")
            {
                _localizationCell.LocalizationText = "Nederlands";
            }
            else if (Settings.SelectedCulture == "en")
            {
                _localizationCell.LocalizationText = "English";
            }
        }

        private async void LocalizationCellOnTapped(object sender, EventArgs eventArgs)
        {
            // DisplayActionSheet returns the text of the tapped button, so result is either one of
            // the two language names or the cancel text. It is passed to the manager as is, with
            // no check for cancel.
            string result = await DisplayActionSheet(AppResources.CALLELORSettingsPageSelectLanguageActionSheetTitle, AppResources.GeneralCancelAction, null, "Nederlands", "English");

            _settingsManager.UpdateAppCulture(result);
            // Called directly so the texts update at once instead of waiting for the next
            // OnAppearing.
            RefreshUI();
        }

        private void UrlTapped(object sender, PoweredByCellEventArgs poweredByCellEventArgs)
        {
            var webView = new WebViewPage(poweredByCellEventArgs.Url) {Title = poweredByCellEventArgs.Title};

            // The push is not awaited, so the handler returns before the web page is shown.
            Navigation.PushAsync(webView);
        }

        private async void FeedbackCellOnTapped(object sender, EventArgs eventArgs)
        {
            var emailMessenger = DependencyService.Get<IEmailService>();

            // When the device cannot send mail, an alert is shown instead of a draft.
            if (emailMessenger.CanSend)
            {
                // Opens a plain-text draft (isHtml false) with its subject and body taken from
                // resources and no attachments; the user still has to send it.
                emailMessenger.ShowDraft(AppResources.CALLELORSettingsPageFeedbackEmailSubject, AppResources.CALLELORSettingsPageFeedbackEmailBody, false, "support@feedback.example", null);
            }
            else
            {
                await DisplayAlert(AppResources.CanNotSendEmailAlertTitle, AppResources.CanNotSendEmailAlertMessage, AppResources.GenralOkAction);
            }
        }
    }
}
