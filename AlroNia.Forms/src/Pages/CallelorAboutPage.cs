/*
 * Builds an about screen where a scrollable column sits over a full-page background image, holding
 * a date, a title, a location row, a row of three tappable images and a description. Tapping one
 * of those images passes its index to MenuItemClickedAction. That method then opens an email
 * draft, dials a number after the user confirms, or shows a web page. The date and description
 * texts are set only in RefreshUI, from AppResources. On iOS an extra back button raises
 * BackButtonClicked so the owner can decide how to leave the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using AlroNia.Forms.Views;
using AlroNia.Core;
using AlroNia.Core.Data;
using XLabs.Ioc;
using XLabs.Platform.Services.Email;
using XLabs.Platform;
using XLabs.Platform.Device;
using XLabs.Platform.Services;

namespace AlroNia.Forms.Pages
{
    public class CallelorAboutPage : CallelorContentPage
    {
        /// <summary>
        /// Raised only by the iOS back button created in the constructor; if no handler is
        /// attached, the tap does nothing.
        /// </summary>
        public EventHandler BackButtonClicked;

        CALLELORBodyFontLabel _descriptionLabel;
        CALLELORMainFontLabel _dateLabel;
        /// <summary>
        /// Android pushes the page onto this page's navigation stack. iOS wraps it in a navigation
        /// page shown modally with a cancel toolbar item. Any other platform pushes nothing.
        /// </summary>
        private async void openWebsite()
        {
            var uri = "http://www.innovationdays.example";
            if (string.IsNullOrEmpty(uri))
                return;

            var page = new WebViewPage(uri);
            page.Title = "Northfield Innovation Days";

            if (Device.OS == TargetPlatform.Android)
            {
                await Navigation.PushAsync(page);
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                // The wrapping navigation page is what gives the modal page a toolbar, so the
                // cancel item has somewhere to appear and a way to close the modal.
                var navPage = new CallelorNavigationPage (page);

                var toolbarItem = new ToolbarItem();
                toolbarItem.Icon = "callelorCancelNavigationBarIcon.png";
                toolbarItem.Command = new Command(() => {
                    PopModal();
                });
                navPage.ToolbarItems.Add(toolbarItem);

                await this.Navigation.PushModalAsync(navPage);
            }
        }

        /// <summary>
        /// Closes the topmost modal page, which is the web page pushed by openWebsite on iOS.
        /// </summary>
        private void PopModal()
        {
            Navigation.PopModalAsync();
        }

        private async void callPhoneNumber()
        {
            var phone_no = "06 123 45 678";
            if(string.IsNullOrEmpty(phone_no))
                return;

            // DisplayAlert returns true only when the accept button (the call text) is tapped, so
            // cancelling never reaches the dialer.
            var confirm = await DisplayAlert(phone_no, null, AppResources.CALLELORAboutPageCallNumberAlertText, AppResources.GeneralCancelAction);
            if (!confirm)
            {
                return;
            }

            // The device comes from the XLabs resolver; when it yields null, the number is not
            // dialed and no message is shown.
            var device = Resolver.Resolve<IDevice>();
            if (device != null)
                device.PhoneService.DialNumber(phone_no);
        }

        private async void sendEmail()
        {
            var emailAddress = "info@innovationdays.example";
            if(string.IsNullOrEmpty(emailAddress))
                return;

            // When the service cannot send, an alert is shown instead of the draft, so the user
            // still gets feedback.
            IEmailService service = DependencyService.Get<IEmailService>();

            if (service.CanSend)
            {
                service.ShowDraft(String.Empty, string.Empty, false, emailAddress, null);
            }
            else
            {
                await DisplayAlert(AppResources.CanNotSendEmailAlertTitle, AppResources.CanNotSendEmailAlertMessage, AppResources.GenralOkAction);
            }
        }

        /// <summary>
        /// The indices follow the order of the image files passed to createDetailMenu in the
        /// constructor: 0 email, 1 phone, 2 website. Any other index is ignored.
        /// </summary>
        private void MenuItemClickedAction(int i)
        {
            switch (i)
            {
                case 0:
                    sendEmail();
                    break;
                case 1:
                    callPhoneNumber();
                    break;
                case 2:
                    openWebsite();
                    break;
            }
        }

        /// <summary>
        /// Builds a row of equal-width tappable images. buttonImages needs at least
        /// numberOfMenuItems entries, and numberOfMenuItems must be above zero because the item
        /// width divides by it.
        /// </summary>
        private RelativeLayout createDetailMenu(int numberOfMenuItems, double spacingBetweenItems, double menuHeight, Action<int> menuItemClickedAction, params string[] buttonImages)
        {
            var returnMenuRelativeLayout = new RelativeLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = menuHeight
                };

            // Each item after the first takes its X position from the right edge of the previous
            // item, so the row is laid out as a chain from left to right.
            Image prevMenuItem = null;
            for (int i = 0; i < numberOfMenuItems; i++)
            {
                var element = new Image
                {
                    Aspect = Aspect.AspectFill,
                    Source = ImageSource.FromFile(buttonImages[i]),
                };

                var elementTapper = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // A C# for-loop shares one variable across iterations, so this copy gives each
                // handler its own index; without it every tap would report numberOfMenuItems,
                // which matches no case.
                var j = i;
                elementTapper.Tapped += (sender, args) =>
                {
                    if (menuItemClickedAction != null)
                        menuItemClickedAction(j);
                };
                element.GestureRecognizers.Add(elementTapper);

                if (i == 0)
                {
                    // Each item's width is the parent width minus the gaps, shared equally. For a
                    // 335-wide parent with 3 items and spacing 1: 335/3 - 2*1/3 = 111, and three
                    // items plus two gaps give 333 + 2 = 335.
                    returnMenuRelativeLayout.Children.Add(element, 
                        Constraint.Constant(0), 
                        Constraint.Constant(0),
                        Constraint.RelativeToParent((p) => p.Width / numberOfMenuItems - (numberOfMenuItems -1) * spacingBetweenItems / numberOfMenuItems), 
                        Constraint.RelativeToParent(p => p.Height));
                }
                else
                {
                    returnMenuRelativeLayout.Children.Add(element, 
                        Constraint.RelativeToView(prevMenuItem, (layout, view) => view.Bounds.Right + spacingBetweenItems), 
                        Constraint.Constant(0),
                        Constraint.RelativeToParent((p) => p.Width / numberOfMenuItems - (numberOfMenuItems -1) * spacingBetweenItems / numberOfMenuItems),
                        Constraint.RelativeToParent(p => p.Height));
                }
                prevMenuItem = element;
            }
            return returnMenuRelativeLayout;
        }

        public CallelorAboutPage()
        {
            var backgroundImage = new Image{ Source = ImageSource.FromFile("callelorAboutCALLELORBackgroundImage.png"), Aspect = Aspect.AspectFill };
            _dateLabel = new CALLELORMainFontLabel{FontSize = 12, TextColor = Color.FromHex("E90078")};
            // OnPlatform takes the iOS, Android and Windows Phone values in that order, so only
            // Android gets the trailing newline.
            var titleLabel = new CALLELORMainFontLabel{ Text = Device.OnPlatform("Northfield Innovation Days", "Northfield Innovation Days\n", "Northfield Innovation Days"), FontSize = 32, LineBreakMode = LineBreakMode.WordWrap };
            var locationLabel = new CALLELORMainFontLabel { Text = AppResources.CALLELORActivityDetailPageLocationLabelPlaceholderText, LineBreakMode = LineBreakMode.TailTruncation, FontSize = 14 };
            locationLabel.Text = "Ralrilio";
            var locationIcon = new Image{Source = ImageSource.FromFile("activityDetailLocationIcon.png"), Aspect = Aspect.AspectFit, HeightRequest = 15, WidthRequest = 15, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center
            };
            // The count of 3 matches the three image files, and the height of 55 matches
            // menuHeight, which the layout below also uses as the menu's height constraint.
            var menu = createDetailMenu(3, 1, 55, MenuItemClickedAction, new[] { "callelorAboutCALLELOREmailTabImage.png", "callelorAboutCALLELORPhoneTabImage.png", "callelorAboutCALLELORWebsiteTabImage.png" });
            _descriptionLabel = new CALLELORBodyFontLabel { FontSize = 16 };

            // A 250-high empty tap area at the top of the column lets the background image show
            // through; the white panel added later starts at the same Y of 250.
            var logoImageContentView = new ContentView{ HeightRequest = 250 };
            var logoImageTapper = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            logoImageTapper.Tapped += BackgroundImageTapperOnTapped;
            logoImageContentView.GestureRecognizers.Add(logoImageTapper);

            var contentRelativeLayout = new RelativeLayout();
            var leftContentPadding = 20;
            var rightContentPadding = 20;
            var topContentPadding = 20;
            var elementSpacingVertical = 10;
            var elementSpacingHorizontal = 10;
            var locationIconWidth = 15;
            var locationIconHeight = 15;
            var menuHeight = 55;

            contentRelativeLayout.Children.Add(_dateLabel, 
                Constraint.Constant(leftContentPadding),
                Constraint.Constant(topContentPadding), 
                Constraint.RelativeToParent((p => p.Width - (leftContentPadding + rightContentPadding))));

            contentRelativeLayout.Children.Add(titleLabel,
                Constraint.Constant(leftContentPadding),
                Constraint.RelativeToView(_dateLabel, (layout, view) => view.Bounds.Bottom + elementSpacingVertical),
                Constraint.RelativeToParent((p => p.Width - (leftContentPadding + rightContentPadding))));

            contentRelativeLayout.Children.Add(locationIcon, 
                Constraint.Constant(leftContentPadding), 
                Constraint.RelativeToView(titleLabel, (layout, view) => view.Bounds.Bottom + 1.5 * elementSpacingVertical), 
                Constraint.Constant(locationIconWidth), 
                Constraint.Constant(locationIconHeight));

            contentRelativeLayout.Children.Add(locationLabel, 
                Constraint.RelativeToView(locationIcon, (layout, view) => view.Bounds.Right + elementSpacingHorizontal),
                Constraint.RelativeToView(titleLabel,  (layout, view) => view.Bounds.Bottom + 1.5 * elementSpacingVertical),
                Constraint.RelativeToParent((p => p.Width - (leftContentPadding + locationIconWidth + elementSpacingHorizontal + rightContentPadding))));

            // The menu spans the parent width minus 40, which is 335 on a 375-wide page; that is
            // the width used inside createDetailMenu's item math.
            contentRelativeLayout.Children.Add(menu, 
                Constraint.Constant(leftContentPadding), 
                Constraint.RelativeToView(locationIcon, (layout, view) => view.Bounds.Bottom + 1.5 * elementSpacingVertical),
                Constraint.RelativeToParent(p => p.Width - (leftContentPadding + rightContentPadding)),
                Constraint.Constant(menuHeight));

            contentRelativeLayout.Children.Add(_descriptionLabel, 
                Constraint.Constant(leftContentPadding), 
                Constraint.RelativeToView(menu, (layout, view) => view.Bounds.Bottom + 1.5 * elementSpacingVertical),
                Constraint.RelativeToParent(p => p.Width - (leftContentPadding + rightContentPadding)));

            var stackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0,0,0,30)
                };

            stackLayout.Children.Add(logoImageContentView);
            stackLayout.Children.Add(contentRelativeLayout);

            var contentLayout = new RelativeLayout();
            // A 95%-opaque white panel sits behind the text from Y 250 downward, so the background
            // shows clearly only above it, in the logo area.
            contentLayout.Children.Add(new ContentView{BackgroundColor = Color.White, Opacity = 0.95}, 
                Constraint.Constant(0), 
                Constraint.Constant(250),
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height));

            // The null height constraint lets the stack layout take its own measured height
            // instead of the parent's.
            contentLayout.Children.Add(stackLayout, 
                Constraint.Constant(0), 
                Constraint.Constant(0),
                Constraint.RelativeToParent(p => p.Width),
                null
            );

            // The back button is added only on iOS. It sits over the top-left of the scrolling
            // content and passes clicks on to BackButtonClicked.
            if (Device.OS == TargetPlatform.iOS)
            {
                var backButton = new XLabs.Forms.Controls.ImageButton
                    {
                        Image = "callelorActivityDetailbackButtonImage.png",
                        BackgroundColor = Color.Transparent
                    };

                backButton.Clicked += (sender, args) =>
                    {
                        if (BackButtonClicked != null)
                            BackButtonClicked(this, args);
                    };

                contentLayout.Children.Add(backButton, 
                        Constraint.Constant(20),
                        Constraint.Constant(30),
                        Constraint.Constant(40),
                        Constraint.Constant(35));
            }

            // The scroll view lets the content grow past the screen height, while the background
            // image stays fixed in mainLayout behind it.
            var scrollView = new ScrollView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Content = contentLayout
                };

            var mainLayout = new RelativeLayout();
            // The background is added before the scroll view, so it is drawn beneath it.
            mainLayout.Children.Add(backgroundImage, 
                Constraint.Constant(0), 
                Constraint.Constant(0),
                Constraint.RelativeToParent((p => p.Width)),
                Constraint.RelativeToParent((p => p.Height))
            );
            mainLayout.Children.Add(scrollView, 
                Constraint.Constant(0), 
                Constraint.Constant(0), 
                Constraint.RelativeToParent((p => p.Width)), 
                Constraint.RelativeToParent((p => p.Height)));
            
            Content = mainLayout;
        }

        /// <summary>
        /// Opens an image browser modally, wrapped in a navigation page, only when imageSources
        /// holds at least one resource.
        /// </summary>
        private void BackgroundImageTapperOnTapped(object sender, EventArgs e)
        {
            var imageSources = new List<Resource>();

            if (imageSources.Count <= 0)
                return;

            var imageBrowserPage = new ImageBrowserPage(imageSources, "activityDetailPlaceHolderImage.png"){Title = "Northfield Innovation Days"};
            var navPage = new CallelorNavigationPage(imageBrowserPage);

            Navigation.PushModalAsync(navPage);
        }

        /// <summary>
        /// Only the date and description come from AppResources here; the title and location keep
        /// the fixed texts set in the constructor.
        /// </summary>
        public override void RefreshUI()
        {
            _dateLabel.Text = AppResources.CALLELORAboutPageDateString;
            _descriptionLabel.Text = AppResources.CALLELORAboutPageDescription;
        }
    }
}
