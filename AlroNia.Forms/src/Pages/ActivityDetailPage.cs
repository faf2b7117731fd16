/*
 * Builds and runs a detail screen for a single activity, with every visible value bound to an
 * ActivityViewModel taken from the page's binding context. The constructor assembles a photo that
 * fills the page behind a scroll view whose first 250 units are a transparent, tappable strip,
 * followed by a translucent panel holding a vertical chain of labels, a three-image action menu
 * and the description. OnBindingContextChanged caches the view model, and OnAppearing,
 * MenuItemClickedAction and the tap handlers all read that cached field, so a binding context must
 * be set before the page appears. Menu taps reach MenuItemClickedAction as an index, which picks
 * the contact sheet, directions or calendar reminder flow; tapping the top strip opens a modal
 * image browser.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ExternalMaps.Plugin;
using ExternalMaps.Plugin.Abstractions;
using AlroNia.Core;
using AlroNia.Core.Data;
using AlroNia.Core.ViewModels;
using AlroNia.Forms.Helpers;
using AlroNia.Forms.Views;
using Xamarin;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using Command = Xamarin.Forms.Command;

namespace AlroNia.Forms.Pages {
    public class ActivityDetailPage : ContentPage {
        /// <summary>
        /// Set only in OnBindingContextChanged; every handler below dereferences it without a null
        /// check.
        /// </summary>
        private ActivityViewModel _activityViewModel;

        public ActivityDetailPage() {
            NavigationPage.SetHasNavigationBar(this, false);

            var closeButton = new XLabs.Forms.Controls.ImageButton() {
                Image = "callelorActivityDetailbackButtonImage.png",
                BackgroundColor = Color.Transparent,
            };
            // PopAsync leaves this page, so the page must have been pushed onto a navigation stack
            // for the back button to work.
            closeButton.Clicked += async (sender, args) => {
                await Navigation.PopAsync();
            };

            var picture = new WebCacheImage("activityDetailPlaceHolderImage.png") {
                ShowsLoadingIndicator = false,
            };
            // The placeholder image named in the constructor shows until the bound DetailImage
            // source loads; the loading indicator is turned off.
            picture.SetBinding<ActivityViewModel>(WebCacheImage.SourceProperty, vm => vm.Activity.DetailImage);

            var dateLabel = new CALLELORMainFontLabel() {
                FontSize = 12,
                TextColor = Color.FromHex("E90078"),
            };
            dateLabel.SetBinding<ActivityViewModel>(Label.TextProperty, vm => vm.DateString);

            var titleLabel = new CALLELORMainFontLabel() {
                FontSize = 32,
            };
            titleLabel.SetBinding<ActivityViewModel>(Label.TextProperty, vm => vm.Activity.Title);


            //Location with icon
            var addressIcon = new Image() {
                Source = "activityDetailLocationIcon.png",
                Aspect = Aspect.AspectFit,
                HeightRequest = 15,
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            // The placeholder text is set first so the label shows something before a binding
            // context exists; the binding on LocationName replaces it once the page has one.
            var locationLabel = new CALLELORMainFontLabel() {
                Text = AppResources.CALLELORActivityDetailPageLocationLabelPlaceholderText,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 14,
            };
            locationLabel.SetBinding<ActivityViewModel>(Label.TextProperty, vm => vm.Activity.LocationName);

            //Time with icon
            var startEndTimeIcon = new Image() {
                Source = "activityDetailStartEndTimeIcon.png",
                Aspect = Aspect.AspectFit,
                HeightRequest = 15,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var timeLabel = new CALLELORMainFontLabel() {
                Text = AppResources.CALLELORActivityDetailPageStartEndTimeLabelPlaceholderText,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 14,
            };

            timeLabel.SetBinding<ActivityViewModel>(Label.TextProperty, vm => vm.StartEndTimeString);

            //Registration with coast
            var registrationAndCostLabel = new CALLELORMainFontLabel() {
                FontSize = 13,
                TextColor = Color.FromHex("E90078"),
            };
            registrationAndCostLabel.SetBinding<ActivityViewModel>(Label.TextProperty, vm => vm.RegistrationAndCostString);


            // The three image names are listed in tap-index order 0, 1, 2, and
            // MenuItemClickedAction casts that index to ActivityDetailMenuItem. The enum's values
            // must follow the same order (contact, directions, reminder) or a tap runs the wrong
            // action. The height of 55 matches menuHeight used in the layout below.
            var menu = createDetailMenu(3, 1, 55, MenuItemClickedAction,
                "activityDetailContactTabImage.png",
                "activityDetailDirectionsTabImage.png",
                "activityDetailReminderTabImage.png");


            //Description
            var descriptionLabel = new CALLELORBodyFontLabel() {
                FontSize = 16,
            };
            descriptionLabel.SetBinding<ActivityViewModel>(Label.TextProperty, vm => vm.DescriptionString);

            //Layout
            var backgroundImageContainer = new ContentView {
                HeightRequest = 250
            };

            var backgroundImageTapper = new TapGestureRecognizer {
                NumberOfTapsRequired = 1,
            };
            backgroundImageTapper.Tapped += BackgroundImageTapperOnTapped;

            backgroundImageContainer.GestureRecognizers.Add(backgroundImageTapper);

            var contentLayout = new RelativeLayout();

            // The padding and spacing values drive every constraint below; the label widths
            // subtract both paddings, so changing one side also changes how wide the labels are.
            var leftContentPadding = 20d;
            var rightContentPadding = 20d;
            var topContentPadding = 20;
            var yElementSpacing = 10;
            var xElementSpacing = 10;

            var locationIconWidth = 15d;
            var locationIconHeight = 15d;

            var startEndTimeIconWidth = 15d;
            var startEndTimeIconHeight = 15d;

            var menuHeight = 55d;

            // Each child below is positioned relative to the one above, forming a vertical chain:
            // date at y = 20, title 10 below the date, icons and labels 15 below the title, the
            // time row 5 below the location icon, registration 10 below the time icon, the menu 15
            // below that and the description 15 below the menu. Moving or removing a view means
            // relinking the next view's Y constraint.
            contentLayout.Children.Add(
                dateLabel,
                Constraint.Constant(leftContentPadding),
                Constraint.Constant(topContentPadding),
                Constraint.RelativeToParent( p=> {
                    return p.Width - (leftContentPadding + rightContentPadding);
                }),
                null
            );
            // Height is null so the title grows with its text, which pushes down everything
            // chained below it.
            contentLayout.Children.Add(
                titleLabel,
                Constraint.Constant(leftContentPadding),
                Constraint.RelativeToView(dateLabel, (layout, view) => {
                    return view.Bounds.Bottom + yElementSpacing;
                }),
                Constraint.RelativeToParent(p => {
                    return (p.Width - (leftContentPadding + rightContentPadding));
                }),
                null
            );
            contentLayout.Children.Add(
                addressIcon,
                Constraint.Constant(leftContentPadding),
                Constraint.RelativeToView(titleLabel, (layout, view) => {
                    return view.Bounds.Bottom + (1.5*yElementSpacing);
                }),
                Constraint.Constant(locationIconWidth),
                Constraint.Constant(locationIconHeight)
            );
            // The label starts 10 right of the location icon. Its width is the parent width minus
            // 20 + 15 + 10 + 20 = 65, so for a 375-wide parent it is 310 wide, from x = 45 to 355,
            // keeping the 20 right padding. Tail truncation stops long names from wrapping.
            contentLayout.Children.Add(
                locationLabel,
                Constraint.RelativeToView(addressIcon, (layout, view) => {
                    return view.Bounds.Right + xElementSpacing;
                }),
                Constraint.RelativeToView(titleLabel, (layout, view) => {
                    return view.Bounds.Bottom + (1.5* yElementSpacing);
                }),
                Constraint.RelativeToParent(p => {
                    return (p.Width - (leftContentPadding + locationIconWidth + xElementSpacing+ rightContentPadding));
                }),
                null
            );
            // The icon is constrained to 15 by 15 here, so this size wins over the WidthRequest of
            // 20 given when it was created.
            contentLayout.Children.Add(
                   startEndTimeIcon,
                   Constraint.Constant(leftContentPadding),
                   Constraint.RelativeToView(addressIcon, (layout, view) => {
                       return view.Bounds.Bottom + (0.5 * yElementSpacing);
                   }),
                   Constraint.Constant(startEndTimeIconWidth),
                   Constraint.Constant(startEndTimeIconHeight)
             );
            // Both the time icon and the time label take their Y from the location icon rather
            // than from each other, so they stay on the same row.
            contentLayout.Children.Add(
                timeLabel,
                Constraint.RelativeToView(startEndTimeIcon, (layout, view) => {
                    return view.Bounds.Right + xElementSpacing;
                }),
                Constraint.RelativeToView(addressIcon, (layout, view) => {
                    return view.Bounds.Bottom + (0.5* yElementSpacing);
                }),
                Constraint.RelativeToParent(p => {
                    return (p.Width - (leftContentPadding + startEndTimeIconWidth + xElementSpacing + rightContentPadding));
                }),
                null
            );
            contentLayout.Children.Add(
                registrationAndCostLabel,
                Constraint.Constant(leftContentPadding),
                Constraint.RelativeToView(startEndTimeIcon, (layout, view) => {
                    return view.Bounds.Bottom + yElementSpacing;
                }),
                Constraint.RelativeToParent(p => {
                    return (p.Width-(leftContentPadding+rightContentPadding));
                }),
                null
            );
            // The menu is the only child in the chain with a fixed height; its X and width match
            // the labels so the three buttons line up with the text margins.
            contentLayout.Children.Add(
               menu,
               Constraint.Constant(leftContentPadding),
               Constraint.RelativeToView(registrationAndCostLabel, (layout, view) => {
                   return view.Bounds.Bottom + (1.5*yElementSpacing);
               }),
               Constraint.RelativeToParent(p => {
                   return (p.Width- (leftContentPadding + rightContentPadding));
               }),
               Constraint.Constant(menuHeight)
           );
            contentLayout.Children.Add(
                descriptionLabel,
                Constraint.Constant(leftContentPadding),
                Constraint.RelativeToView(menu, (layout, view) => {
                    return view.Bounds.Bottom + (1.5 * yElementSpacing);
                }),
                Constraint.RelativeToParent(p => {
                    return (p.Width - (leftContentPadding + rightContentPadding));
                }),
                null
            );

            // The bottom padding of 30 leaves room below the description so the end of the text
            // can be scrolled clear of the screen edge.
            var textContent = new StackLayout() {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness( 0,0,0,30)
            };
            textContent.Children.Add(backgroundImageContainer);
            textContent.Children.Add(contentLayout);

            var absoluteLayout = new RelativeLayout();

            // A white panel at 85% opacity starts at y = 250, just under the transparent strip, so
            // the text area sits over a lightened view of the photo. Its height equals the whole
            // parent height, so it runs past the bottom of the content.
            absoluteLayout.Children.Add(
                new ContentView() {
                    BackgroundColor = Color.White,
                    Opacity = 0.85,
                },
                Constraint.Constant(0),
                Constraint.Constant(backgroundImageContainer.HeightRequest),
                Constraint.RelativeToParent((p) => {
                    return p.Width;
                }),
                Constraint.RelativeToParent((p => {
                    return p.Height;
                }))
            );

            // Height is left null so the stack sizes to its content, and that height gives the
            // scroll view its scrollable extent.
            absoluteLayout.Children.Add(
                textContent,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) => {
                    return p.Width;
                }),
                null
            );
            // Added last, so the back button is drawn above the text content and stays reachable;
            // it has fixed coordinates, so it scrolls with the content rather than staying pinned.
            absoluteLayout.Children.Add(
                closeButton,
                Constraint.Constant(20),
                Constraint.Constant(30),
                Constraint.Constant(40),
                Constraint.Constant(35)
            );

            var scrollView = new ScrollView() {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = absoluteLayout
            };

            //Outer layout with picture behind sroll
            var outerLayout = new RelativeLayout();
            // The photo is added before the scroll view so it is drawn underneath and stays fixed
            // while the content scrolls over it.
            outerLayout.Children.Add(
                picture,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) => { return p.Width; }),
                Constraint.RelativeToParent((p => { return p.Height; }))
            );
            outerLayout.Children.Add(
                scrollView,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) => {
                    return p.Width;
                }),
                Constraint.RelativeToParent((p => { return p.Height; }))
            );
            Content = outerLayout;
        }

        /// <summary>
        /// syncActivity is started but not awaited, so the viewed-activity event below is logged
        /// straight away with whatever Activity the view model holds at that moment. Throws if no
        /// binding context has set _activityViewModel.
        /// </summary>
        protected override void OnAppearing() {
            base.OnAppearing();
            syncActivity();
            LogDidViewActivityEvent(_activityViewModel.Activity);
        }

        /// <summary>
        /// Records a view event with one property that joins id and title with a hyphen, so an
        /// activity with id 42 and title "Yoga" is logged as "42-Yoga". A null activity logs
        /// nothing.
        /// </summary>
        private void LogDidViewActivityEvent(Activity activity) {
            if ( activity == null ) {
                return;
            }
            Dictionary<string,string> didViewActivityDictionary = new Dictionary<string, string>();
            didViewActivityDictionary.Add("ActivityIdTitle", String.Format("{0}-{1}",activity.Id, activity.Title));
            Insights.Track("viewed_activity_detail",didViewActivityDictionary);
        }

        /// <summary>
        /// The index comes from createDetailMenu's tap handlers. An index with no matching case is
        /// ignored without error.
        /// </summary>
        private void MenuItemClickedAction(int i) {
            var tappedMenuItem = (ActivityDetailMenuItem) i;
            switch (tappedMenuItem) {
                case ActivityDetailMenuItem.Contact:
                    showContactMenu();
                    break;
                case ActivityDetailMenuItem.Directions:
                    getDirectionsForActivity();
                    break;
                case ActivityDetailMenuItem.Calendar:
                    addReminderForActivity();
                    break;
            }
        }

        /// <summary>
        /// Acts as a toggle: when a reminder already exists the user is asked to confirm before it
        /// is removed; when none exists it is added at once with no prompt.
        /// </summary>
        private async void addReminderForActivity() {
            if (_activityViewModel.HasReminderSet)
            {
                string title = AppResources.CALLELORRemoveActivityReminderFromCalendarAlertTitle;
                string message = AppResources.CALLELORRemoveActivityReminderFromCalendarAlertMessage;
                string positive = AppResources.CALLELORRemoveActivityReminderFromCalendarAlertAcceptText;
                string negative = AppResources.CALLELORRemoveActivityReminderFromCalendarAlertCancelText;
                var decision = await DisplayAlert(title, message, positive, negative);
                if (decision)
                {
                    _activityViewModel.RemoveFromCalender();
                }
            }
            else {
                 _activityViewModel.AddToCalender();   
            }
        }

        /// <summary>
        /// An activity with a null or empty address does nothing and shows no message. After the
        /// user confirms, the address and coordinates are handed to the external maps plugin, which
        /// opens navigation outside the app.
        /// </summary>
        private async void getDirectionsForActivity() {
            if (String.IsNullOrEmpty(_activityViewModel.Activity.Address))
            {
                return;
            }
         
            string title = AppResources.CALLELORNavigateToActivityLocationAlertTitle;
            // The resource string is a format pattern whose placeholder receives the activity
            // title.
            string message = String.Format(AppResources.CALLELORNavigateToActivityLocationAlertMessage,_activityViewModel.Activity.Title);
            string positive = AppResources.CALLELORNavigateToActivityLocationAlertAcceptText;
            string negative = AppResources.CALLELORNavigateToActivityLocationAlertCancelText;
            var decision = await DisplayAlert(title, message, positive, negative);
            if (decision)
            {
                CrossExternalMaps.Current.NavigateTo(_activityViewModel.Activity.Address,_activityViewModel.Activity.Latitude,_activityViewModel.Activity.Longitude,NavigationType.Default);
            }
        }

        /// <summary>
        /// DisplayActionSheet returns the text of the chosen button, so the choice is found by
        /// comparing it to each option string. Cancelling or dismissing matches no option and
        /// nothing happens. If two option texts were equal, the earlier branch would always win.
        /// </summary>
        private async void showContactMenu() {
            string title = AppResources.CALLELORActivityDetailPageContactActionSheetTitle;
            string cancelText = AppResources.CALLELORActivityDetailPageContactActionSheetCancelText;
            string emailOptionText = AppResources.CALLELORActivityDetailPageContactActionSheetEmailOptionText;
            string phoneOptionText = AppResources.CALLELORActivityDetailPageContactActionSheetPhoneOptionText;
            string websiteOptionText = AppResources.CALLELORActivityDetailPageContactActionSheetWebsiteOptionText;
            var decision = await DisplayActionSheet(title, cancelText, null,
                emailOptionText,
                phoneOptionText,
                websiteOptionText
            );
            if (decision == emailOptionText)
            {
                _activityViewModel.SendEmailToActivity();
            }
            else if (decision == phoneOptionText)
            {
                _activityViewModel.CallActivityPhone();
            }
            else if (decision == websiteOptionText)
            {
                // With no website the choice is ignored without telling the user; otherwise a web
                // page titled with the activity's title is pushed on the current navigation stack.
                if (String.IsNullOrEmpty(_activityViewModel.Activity.Website))
                {
                    return;
                }
                var detailPage = new WebViewPage(_activityViewModel.Activity.Website);
                detailPage.Title = _activityViewModel.Activity.Title;
                await Navigation.PushAsync(detailPage);
            }
        }

        /// <summary>
        /// Opens only when the view model has at least one additional image; an empty list ignores
        /// the tap.
        /// </summary>
        private async void BackgroundImageTapperOnTapped(object sender, EventArgs eventArgs) {
            var additionalImages = _activityViewModel.AdditionalImages;
            if (additionalImages.Count <= 0)
            {
                return;
            }
            var imageBrowserPage = new ImageBrowserPage(additionalImages, "activityDetailPlaceHolderImage.png");
            imageBrowserPage.Title = _activityViewModel.Activity.Title;
            // The browser is wrapped in a navigation page so it has a bar that can hold the close
            // toolbar item, and it is shown modally, so closing it must use PopModalAsync rather
            // than PopAsync.
            var modalPage = new CallelorNavigationPage(imageBrowserPage);
            var closeModalButton = new ToolbarItem();
            closeModalButton.Icon = "callelorCancelNavigationBarIcon.png";
            closeModalButton.Command = new Command(() => { Navigation.PopModalAsync(); }); 
            modalPage.ToolbarItems.Add(closeModalButton);
            await Navigation.PushModalAsync(modalPage);
        }

        /// <summary>
        /// Builds a horizontal row of tappable images of equal width, spaced apart. buttonImages
        /// must hold at least numberOfMenuItems entries, or indexing throws. numberOfMenuItems of
        /// zero adds nothing and returns an empty layout.
        /// </summary>
        private RelativeLayout createDetailMenu(int numberOfMenuItems, double spacingBetweenItems, double menuHeight, Action<int> menuItemClickedAction, params string[] buttonImages) {
        
            // HeightRequest sets the height of the row as a whole; each image then fills that
            // height through its own height constraint.
            var menu = new RelativeLayout() {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = menuHeight,
            };
            Image lastAddedImage = null;
            for (int i = 0; i < numberOfMenuItems; i++) {
                var menuImageItem = new Image() {
                    Aspect = Aspect.AspectFill,
                    Source = buttonImages[i],
                };
                var tapper = new TapGestureRecognizer() {
                    NumberOfTapsRequired = 1
                };
                // The C# for loop shares one variable across all iterations, so capturing i in the
                // lambda would give every handler the value it has after the loop ends (3 here).
                // Copying it to j gives each image its own index.
                int j = i;
                tapper.Tapped += (object sender, EventArgs args) => {
                    if (menuItemClickedAction != null)
                    {
                        menuItemClickedAction(j);
                    }
                };
                menuImageItem.GestureRecognizers.Add(tapper);

                // The first image is pinned to x = 0 and each later image starts
                // spacingBetweenItems to the right of the previous one, tracked through
                // lastAddedImage.
                if (i == 0)
                {
                    menu.Children.Add(
                        menuImageItem,
                        Constraint.Constant(0),
                        Constraint.Constant(0),
                        Constraint.RelativeToParent(p => {
                            // Splits the width so the items plus the gaps exactly fill the row.
                            // With a width of 335, 3 items and spacing 1: 335 / 3 - (2 * 1) / 3 =
                            // 111.67 - 0.67 = 111, so items sit at x = 0, 112 and 224, and the
                            // last ends at 335.
                            return ((p.Width / numberOfMenuItems) - (((numberOfMenuItems - 1) * spacingBetweenItems) / numberOfMenuItems));
                        }),
                        Constraint.RelativeToParent(p => {
                            return p.Height;
                        })
                    );
                }
                else {
                    menu.Children.Add(
                        menuImageItem,
                        Constraint.RelativeToView(lastAddedImage, (layout, view) => {
                            return view.Bounds.Right + spacingBetweenItems;
                        }),
                        Constraint.Constant(0),
                        Constraint.RelativeToParent(p => {
                            return ((p.Width / numberOfMenuItems) - (((numberOfMenuItems-1) * spacingBetweenItems) / numberOfMenuItems));
                        }),
                        Constraint.RelativeToParent(p => {
                            return p.Height;
                        })
                    );
                }
                lastAddedImage = menuImageItem;
            }
            return menu;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the binding context is some other type, and a
        /// null context leaves the field null. The field must be set here before OnAppearing and
        /// the tap handlers run.
        /// </summary>
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            _activityViewModel = (ActivityViewModel) BindingContext;
        }

        /// <summary>
        /// ConfigureAwait(false) lets the continuation run off the UI thread; this is harmless only
        /// because nothing after the await touches the page.
        /// </summary>
        private async Task syncActivity() {
            await _activityViewModel.SyncActivity().ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
