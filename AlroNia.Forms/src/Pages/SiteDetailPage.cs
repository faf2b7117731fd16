/*
 * Builds the detail page for one site: a header image, a row of three tab icons, and a content
 * area that shows the description, the contact view or the offers view. All three content views
 * are built once in the constructor and swapped in and out of one stack layout. Each tab tap runs
 * two handlers: one restyles the icons, and the other swaps the content only when the tapped tab
 * differs from the stored selection. Contact taps open the dialer, an email draft, a web page or
 * an external map, each after a check or a confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExternalMaps.Plugin;
using AlroNia.Core.Data;
using AlroNia.Core.Helpers;
using AlroNia.Core.ViewModels;
using AlroNia.Forms.Helpers;
using AlroNia.Forms.Views;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Email;

namespace AlroNia.Forms.Pages
{
	public class SiteDetailPage : ContentPage
	{
		readonly SiteViewModel _siteViewModel;

		readonly Image _summaryButton;
		readonly Image _contactButton;
		readonly Image _offersButton;

		readonly List<Image> _allMenuButtons;

		/// <summary>
		/// Both maps are keyed by each tab Image's Id. MenuTabButtonOnTapped looks up every button
		/// in _allMenuButtons here, so a button without an entry would throw KeyNotFoundException.
		/// </summary>
		readonly Dictionary<Guid, string> _selectedButtonImages;
		readonly Dictionary<Guid, string> _unselectedButtonImages;

		readonly StackLayout _contentStackLayout;

		/// <summary>
		/// Holds the Id of the tab whose content is shown. Each content handler compares against
		/// it, so tapping the tab that is already shown changes nothing.
		/// </summary>
		Guid _selectedButton;

		readonly NittiRalrilioLightFontLabel _siteSummaryLabel;
		readonly SiteContactInformationView _siteContactInformationView;

		readonly ContentView _siteOffersContentView;

		public SiteDetailPage(SiteViewModel siteViewModel)
		{
			_siteViewModel = siteViewModel;
			BindingContext = _siteViewModel;

			Title = _siteViewModel.Site.Name;

			BackgroundImage = "whitePatternBackgroundImage.png";

			#region Construct Controls

			var imageHeader = new WebCacheImage("siteDetailHeaderPlaceholderImage.png")
			{
				HeightRequest = 200
			};

			// With no images, the header keeps its placeholder and gets no tap recognizer. The
			// source is then bound to the RemoteUrl of the first resource through its binding
			// context.
			if (_siteViewModel.Site.Images.Any())
			{
				imageHeader.SetBinding<Resource>(WebCacheImage.SourceProperty, r => r.RemoteUrl);
				imageHeader.BindingContext = _siteViewModel.Site.Images.First();

				var tapper = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				tapper.Tapped += ImageHeaderOnTapped;
				imageHeader.GestureRecognizers.Add(tapper);
			}

			_summaryButton = new Image
			{
				Source = "siteSummaryDetailSelectedButtonImage.png",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 25,
				WidthRequest = 25
			};
			// Both handlers hang off this one recognizer, which is read back with First(), and
			// they run in subscription order. The icons are therefore restyled before the content
			// check, and a repeat tap on the shown tab only resets the icons.
			_summaryButton.GestureRecognizers.Add(new TapGestureRecognizer { NumberOfTapsRequired = 1 });
			((TapGestureRecognizer)_summaryButton.GestureRecognizers.First()).Tapped += MenuTabButtonOnTapped;
			((TapGestureRecognizer)_summaryButton.GestureRecognizers.First()).Tapped += SummaryButtonTapperOnTapped;

			_contactButton = new Image
			{
				Source = "sitesContactDetailUnselectedButtonImage.png",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 25,
				WidthRequest = 25
			};
			_contactButton.GestureRecognizers.Add(new TapGestureRecognizer { NumberOfTapsRequired = 1 });
			((TapGestureRecognizer)_contactButton.GestureRecognizers.First()).Tapped += MenuTabButtonOnTapped;
			((TapGestureRecognizer)_contactButton.GestureRecognizers.First()).Tapped += ContactButtonTapperOnTapped;

			_offersButton = new Image
			{
				Source = "sitesOffersDetailUnselectedButtonImage.png",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 25,
				WidthRequest = 25
			};
			_offersButton.GestureRecognizers.Add(new TapGestureRecognizer { NumberOfTapsRequired = 1 });
			((TapGestureRecognizer)_offersButton.GestureRecognizers.First()).Tapped += MenuTabButtonOnTapped;
			((TapGestureRecognizer)_offersButton.GestureRecognizers.First()).Tapped += OffersButtonTapperOnTapped;

			StackLayout menuStackLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				BackgroundColor = Color.White,
				Children =
				{
					_summaryButton,
					_contactButton,
					_offersButton
				}
			};

			StackLayout headerStackLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0,
				Children =
				{
					menuStackLayout,
					new BoxView { Color = Color.Black, HeightRequest = 2 }
				}
			};

			// create clickable button group
			_allMenuButtons = new List<Image>()
			{
				_summaryButton,
				_contactButton,
				_offersButton
			};

			_selectedButtonImages = new Dictionary<Guid, string>
			{
				{ _summaryButton.Id, "siteSummaryDetailSelectedButtonImage.png" },
				{ _contactButton.Id, "sitesContactDetailSelectedButtonImage.png"},
				{ _offersButton.Id, "sitesOffersDetailSelectedButtonImage.png" }
			};

			_unselectedButtonImages = new Dictionary<Guid, string>
			{
				{ _summaryButton.Id, "siteSummaryDetailUnselectedButtonImage.png" },
				{ _contactButton.Id, "sitesContactDetailUnselectedButtonImage.png" },
				{ _offersButton.Id, "sitesOffersDetailUnselectedButtonImage.png" }
			};

			// With no description, the fallback text is centred at size 22. Otherwise the
			// description fills the width at size 17.
			_siteSummaryLabel = new NittiRalrilioLightFontLabel
			{
				FontSize = _siteViewModel.Site.Description == null ? 22 : 17,
				HorizontalOptions = _siteViewModel.Site.Description == null ? LayoutOptions.Center : LayoutOptions.FillAndExpand,
			};

			_siteSummaryLabel.Text = _siteViewModel.Site.Description ?? "Geen informatie beschikbaar";

			_siteContactInformationView = new SiteContactInformationView(_siteViewModel.Site);
			// OnPlatform takes its values in iOS, Android, Windows Phone order, so the heights are
			// 400, 420 and 0.
			_siteContactInformationView.HeightRequest = Device.OnPlatform<int>(400, 420, 0);
			_siteContactInformationView.Site = _siteViewModel.Site;
			_siteContactInformationView.PhoneNumberTapped += PhoneNumberTapped;
			_siteContactInformationView.EmailTapped += EmailTapped;
			_siteContactInformationView.HomePageTapped += HomePageTapped;
			_siteContactInformationView.AddressTapped += AddressTapped;

			// site offers
			_siteOffersContentView = new ContentView();
			// Without an offer, a fixed 200-high label stands in. Otherwise a BigOfferView is
			// shown, and tapping it pushes the offer detail page.
			if (_siteViewModel.Site.Offer == null)
			{
				// add label of geen aanbiedingen
				_siteOffersContentView.Content = new NittiRalrilioLightFontLabel
				{
					Text = "Er zijn geen aandiedingen",
					FontSize = 22,
					HorizontalOptions = LayoutOptions.Center
				};
				_siteOffersContentView.HeightRequest = 200;
			}
			else
			{
				var bigOfferView = new BigOfferView(_siteViewModel.Site.Offer);
				bigOfferView.Tapped += OfferTapped;
				_siteOffersContentView.Content = bigOfferView;
			}

			#endregion

			_contentStackLayout = new StackLayout();

			RelativeLayout layout = new RelativeLayout();
			layout.Children.Add(
				imageHeader,
				Constraint.Constant(0),
				Constraint.Constant(0),
				Constraint.RelativeToParent(p => p.Width),
				Constraint.Constant(200));

			// The tab row sits directly below the header's bottom edge, full width and 55 high.
			// The content stack below it has no height constraint, so it sizes to its single
			// child, and the whole layout scrolls.
			layout.Children.Add(
				headerStackLayout,
				Constraint.Constant(0),
				Constraint.RelativeToView(imageHeader, (layout1, view) => view.Bounds.Bottom),
				Constraint.RelativeToParent(p => p.Width),
				Constraint.Constant(55));


			layout.Children.Add(
				_contentStackLayout,
				Constraint.Constant(0),
				Constraint.RelativeToView(headerStackLayout, (parent, child) => child.Bounds.Bottom),
				Constraint.RelativeToParent(p => p.Width));

			var scrollView = new ScrollView { Content = layout };
			Content = scrollView;

			// This must agree with the summary icon starting as selected and with the
			// displaySiteSummary call below. If it did not, the first summary tap would count as a
			// change and re-add the label.
			_selectedButton = _summaryButton.Id;

			displaySiteSummary();
		}

		private void OfferTapped(object sender, EventArgs eventArgs)
		{
			var offerViewModel = new OfferViewModel(_siteViewModel.Site.Offer);
			var page = new OfferDetailPage(offerViewModel);

			Navigation.PushAsync(page);
		}

		private void OffersButtonTapperOnTapped(object sender, EventArgs eventArgs)
		{
			// The sender is the Image the recognizer is attached to, so its Id identifies the tab.
			var currentTappedButton = ((Image)sender);

			if (currentTappedButton.Id != _selectedButton)
			{
				_selectedButton = currentTappedButton.Id;

				displaySiteOffers();
			}
		}

		private void ContactButtonTapperOnTapped(object sender, EventArgs eventArgs)
		{
			var currentTappedButton = ((Image)sender);

			if (currentTappedButton.Id != _selectedButton)
			{
				_selectedButton = currentTappedButton.Id;

				displaySiteContactInformation();
			}
		}

		private void SummaryButtonTapperOnTapped(object sender, EventArgs eventArgs)
		{
			var currentTappedButton = ((Image)sender);

			if (currentTappedButton.Id != _selectedButton)
			{
				_selectedButton = currentTappedButton.Id;

				displaySiteSummary();
			}
		}

		/// <summary>
		/// Every icon is reset to unselected and then the tapped one is set, so exactly one icon
		/// shows as selected whatever the previous state was.
		/// </summary>
		private void MenuTabButtonOnTapped(object sender, EventArgs eventArgs)
		{
			//Deselect all buttons
			foreach (var button in _allMenuButtons)
			{
				button.Source = _unselectedButtonImages[button.Id];
			}

			var currentTappedButton = ((Image)sender);
			currentTappedButton.Source = _selectedButtonImages[currentTappedButton.Id];
		}

		private async void AddressTapped(object sender, EventArgs eventArgs)
		{
			// Nothing happens when the address yields no full string. Otherwise the user must
			// confirm leaving the app, and the map is opened with the site name and the stored
			// latitude and longitude.
			if (string.IsNullOrEmpty(_siteViewModel.Site.Address.FullAddressString()))
			{
				return;
			}

			var message = $"Wilt u de app This is Ralrilio verlaten en de route naar {_siteViewModel.Site.Name} in Kaartesn?";

			if (await DisplayAlert("Route", message, "Bekijk route", "Annuleer"))
			{
				Site s = _siteViewModel.Site;
				CrossExternalMaps.Current.NavigateTo(s.Name, s.Address.Latitude, s.Address.Longitude);
			}
		}

		private void HomePageTapped(object sender, EventArgs eventArgs)
		{
			if (string.IsNullOrEmpty(_siteViewModel.Site.Homepage))
			{
				return;
			}

			var webViewPage = new WebViewPage(_siteViewModel.Site.Homepage) { Title = _siteViewModel.Site.Name };
			Navigation.PushAsync(webViewPage);
		}

		private void EmailTapped(object sender, EventArgs eventArgs)
		{
			if (string.IsNullOrEmpty(_siteViewModel.Site.Email))
			{
				return;
			}

			// A draft opens only when the service reports it can send. Two empty strings and false
			// are passed, with the site's email address as the last argument.
			var emailMessenger = DependencyService.Get<IEmailService>(DependencyFetchTarget.GlobalInstance);

			if (emailMessenger.CanSend)
			{
				emailMessenger.ShowDraft(string.Empty, string.Empty, false, _siteViewModel.Site.Email);
			}
		}

		private async void PhoneNumberTapped(object sender, EventArgs eventArgs)
		{
			if (string.IsNullOrEmpty(_siteViewModel.Site.PhoneNumber))
			{
				return;
			}

			// The number itself is the alert title and there is no message. The number is dialed
			// only when "Bel" is chosen.
			bool result = await DisplayAlert(_siteViewModel.Site.PhoneNumber, null, "Bel", "Annuleer");

			if (result)
			{
				var d = Resolver.Resolve<IDevice>();
				d.PhoneService.DialNumber(_siteViewModel.Site.PhoneNumber);
			}
		}

		private void ImageHeaderOnTapped(object sender, EventArgs eventArgs)
		{
			// This guard repeats the check the constructor made before attaching the recognizer.
			if (_siteViewModel.Site.Images.Count == 0)
			{
				return;
			}

			var imageBrowserPage = new ImageBrowserPage(
				_siteViewModel.Site.Images,
				imagePlaceholder: "siteOverviewPlaceholderImage.png")
			{
				Title = _siteViewModel.Site.Name
			};

			// The browser is wrapped in a navigation page so the close item has a toolbar. Its
			// command pops the modal from this page's Navigation.
			var navigationPage = new TIENavigationPage(imageBrowserPage);

			var close = new ToolbarItem
			{
				Icon = "cancelButtonIcon.png",
				Command = new Command(() =>
				{
					Navigation.PopModalAsync();
				})
			};
			navigationPage.ToolbarItems.Add(close);

			Navigation.PushModalAsync(navigationPage);
		}

		void displaySiteSummary()
		{
			removeCurrentContentView();

			_contentStackLayout.Padding = new Thickness(20, 20, 20, 20);
			_contentStackLayout.Children.Add(_siteSummaryLabel);
		}

		void displaySiteContactInformation()
		{
			removeCurrentContentView();

			_contentStackLayout.Padding = new Thickness(0, 20, 0, 0);
			_contentStackLayout.Children.Add(_siteContactInformationView);
		}

		void displaySiteOffers()
		{
			removeCurrentContentView();

			_contentStackLayout.Padding = new Thickness(10, 20, 10, 10);
			_contentStackLayout.Children.Add(_siteOffersContentView);
		}

		/// <summary>
		/// Each display method removes index 0 and then adds one view, so the stack holds at most
		/// one child. Removed views stay in their fields and are reused on the next switch.
		/// </summary>
		void removeCurrentContentView()
		{
			if (_contentStackLayout.Children.Any())
			{
				_contentStackLayout.Children.RemoveAt(0);
			}
		}

	}
}
