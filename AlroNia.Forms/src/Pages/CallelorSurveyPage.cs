/*
 * Builds a modal page where a visitor picks a score from 0 to 10 for one smart space and sends it
 * through the survey manager. The constructor stores the space id and manager, then builds all
 * controls at once with empty texts. RefreshUI fills in the title, the question and the optional
 * description. Picking an entry stores its text as the chosen score. The submit toolbar item
 * checks that score, sends it, and closes the page only after a successful send.
 */
using System;
using AlroNia.Core;
using AlroNia.Core.Managers;
using AlroNia.Forms.Views;
using Xamarin.Forms;

namespace AlroNia.Forms.Pages
{
    public class CallelorSurveyPage : CallelorContentPage
    {
        private readonly int _callelorSmartSpaceId;
        private readonly SurveyManager _surveyManager;
        /// <summary>
        /// Stays null when the manager says not to show the description box, so every write to it
        /// in RefreshUI is guarded by a null check.
        /// </summary>
        CALLELORBodyFontLabel surveyInfoBoxLabel;
        Picker _picker;
        /// <summary>
        /// Holds the text of the picked picker entry, not its index; it stays null until the
        /// visitor picks something.
        /// </summary>
        string _selectedScore;
        CALLELORBodyFontLabel surveyQuestionLabel;

        public CallelorSurveyPage(int callelorSmartSpaceId, SurveyManager surveyManager)
        {
            _callelorSmartSpaceId = callelorSmartSpaceId;
            _surveyManager = surveyManager;
            // Starting as null makes a submit before any selection show the no-answer alert
            // instead of sending.
            _selectedScore = null;
            setUpUI();
        }

        private void setUpUI()
        {
            #region Navigation Bar

            ToolbarItem submitFeedbackToolbarItem = new ToolbarItem
            {
                Icon = new FileImageSource { File = "callelorOkNavigationBarIcon.png" }
            };
            submitFeedbackToolbarItem.Clicked += SendSurveyButtonOnClicked;


            // The close item is added only on iOS; on other platforms the toolbar holds just the
            // submit item.
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarItem closeButtonToolbarItem = new ToolbarItem
                {
                    Icon = new FileImageSource {File = "callelorCancelNavigationBarIcon.png"}
                };
                closeButtonToolbarItem.Clicked += CloseSurveyButtonOnClicked;
                // Adding the close item before the submit item puts it first in the toolbar's item
                // order.
                ToolbarItems.Add(closeButtonToolbarItem);
            }

            ToolbarItems.Add(submitFeedbackToolbarItem);
            #endregion

            #region Picture
            var headerImage = new Image
            {
                HeightRequest = 250,
                Aspect = Aspect.AspectFill,
                Source = ImageSource.FromFile("callelorSurveyHeaderImage.png"),
            };
            #endregion

            #region Question
            surveyQuestionLabel = new CALLELORBodyFontLabel
            {
                XAlign = TextAlignment.Center,
                FontSize = 15,
            };
            #endregion

            #region Picker
            // The entry texts are the scores themselves, so picking index 7 stores and later sends
            // "7".
            _picker = new Picker
            {
                HorizontalOptions = LayoutOptions.Center,
                Items = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" },
            };
            _picker.SelectedIndexChanged += (sender, args) =>
            {
                _selectedScore = _picker.Items[_picker.SelectedIndex];
            };
            #endregion
            
            #region layout
            var layout = new RelativeLayout();

            // The header image spans the full parent width and half its height, so an 800-high
            // parent gives a 400-high image.
            layout.Children.Add(headerImage,
                Constraint.Constant(0),
                Constraint.Constant(0),
                widthConstraint: Constraint.RelativeToParent(p => p.Width),
                heightConstraint: Constraint.RelativeToParent(p => p.Height * .5));

            // The question sits 20 below the image's bottom, is inset 20 on each side, and gets
            // 15% of the parent height.
            layout.Children.Add(surveyQuestionLabel,
                xConstraint: Constraint.RelativeToParent(p => p.Bounds.Left + 20),
                yConstraint: Constraint.RelativeToView(headerImage, (parent, view) => view.Bounds.Bottom + 20),
                widthConstraint: Constraint.RelativeToParent(p => p.Width - 40),
                heightConstraint: Constraint.RelativeToParent(p => p.Height * 0.15));

            int pickerWidth = 150;
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order,
            // giving heights of 45, 50 and 0.
            int pickerHeight = Device.OnPlatform<int>(45, 50, 0);

            // The x value centres the fixed-width picker: a 360-wide parent gives 180 - 75 = 105.
            layout.Children.Add(_picker,
                Constraint.RelativeToParent(p => p.Width /2 - pickerWidth/2),
                yConstraint: Constraint.RelativeToView(surveyQuestionLabel, (parent, view) => view.Bounds.Bottom + 20),
                widthConstraint: Constraint.Constant(pickerWidth),
                heightConstraint: Constraint.Constant(pickerHeight));

            if (_surveyManager.ShouldShowSurveyDescriptionBox())
            {
                double extraLeftPadding = 10;
                double extraRightPadding = 10;
                double extraBottomPadding = 10;

                var surveyInfoBox = new ContentView
                {
                    BackgroundColor = Color.White
                };

                surveyInfoBoxLabel = new CALLELORBodyFontLabel
                {
                    XAlign = TextAlignment.Center,
                    YAlign = TextAlignment.Center,
                    FontSize = 13,
                };

                // The box covers the lower half of the header image. For a 400-high, 360-wide
                // image at the origin, it starts at x 10 and y 190, and is 340 wide and 190 high.
                layout.Children.Add(surveyInfoBox,
                    xConstraint: Constraint.RelativeToView(headerImage, (parent, view) => view.X + extraLeftPadding),

                    yConstraint: Constraint.RelativeToView(headerImage, (parent, view) => view.Height * .5 - extraBottomPadding),

                    widthConstraint: Constraint.RelativeToView(headerImage, (parent, view) => view.Width - (extraLeftPadding + extraRightPadding)),
                    heightConstraint: Constraint.RelativeToView(headerImage, (parent, view) => (view.Height * .5 - extraBottomPadding)));

                // The label is inset a further 10 inside the box, so a 190-high, 340-wide box
                // gives a label 170 high and 320 wide.
                layout.Children.Add(surveyInfoBoxLabel,
                    xConstraint: Constraint.RelativeToView(surveyInfoBox, (parent, view) => view.X + extraLeftPadding),
                    yConstraint: Constraint.RelativeToView(surveyInfoBox, (parent, view) => view.Bounds.Top + extraBottomPadding),
                    widthConstraint: Constraint.RelativeToView(surveyInfoBox, (parent, view) => view.Width - (extraLeftPadding + extraRightPadding)),
                    heightConstraint: Constraint.RelativeToView(surveyInfoBox, (parent, view) => view.Height - 2 * extraBottomPadding));
            }
            #endregion

            // The ScrollView lets the page scroll when the layout is taller than the screen.
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        layout
                    }
                }
            };
        }

        private async void CloseSurveyButtonOnClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void SendSurveyButtonOnClicked(object sender, EventArgs e)
        {
            // An empty or null score means nothing was picked, so an alert is shown and nothing is
            // sent.
            if (string.IsNullOrEmpty(_selectedScore))
            {
                await DisplayAlert(AppResources.CALLELORSurveyPageNoAnswerAlertTitle,
                    AppResources.CALLELORSurveyPageNoAnswerAlertMessage,
                    AppResources.GeneralDoneAction);
            }
            else
            {
                // The page is closed only after the send completes; a failing send shows the
                // network alert and the page stays open, so the visitor can send again.
                try
                {
                    await _surveyManager.SendSurvey(_callelorSmartSpaceId, _selectedScore);
                }
                catch (Exception)
                {
                    // Any exception from the send, not only a network one, leads to this
                    // network-unavailable alert.
                    await DisplayAlert(AppResources.NetworkUnavailableAlertTitle, AppResources.NetworkUnavailableAlertMessage, AppResources.GenralOkAction);
                    return;
                }
                // The modal is popped only when the send returned without throwing.
                await Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// The description label first gets the fixed intro text, which is replaced once the
        /// description arrives. The question is loaded before the description. The picker title is
        /// set only after both awaits finish.
        /// </summary>
        public override async void RefreshUI()
        {
            Title = AppResources.CALLELORSurveyPageTitle;
            if (surveyInfoBoxLabel != null)
            {
                surveyInfoBoxLabel.Text = AppResources.CALLELORSurveyPageIntroText;
            }
 
            surveyQuestionLabel.Text = await _surveyManager.SurveyQuestionAsync(_callelorSmartSpaceId);
            if (surveyInfoBoxLabel != null)
            {
                surveyInfoBoxLabel.Text = await _surveyManager.SurveyDescriptionAsync(_callelorSmartSpaceId);
            }
            _picker.Title = AppResources.CALLELORSurveyPickerTitle;
        }
    }
}
