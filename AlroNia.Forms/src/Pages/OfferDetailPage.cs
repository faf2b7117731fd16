/*
 * Detail page for one offer: a 200-high header image above the offer's description, inside a
 * scroll view, with the offer's tag line as title. When the offer has an image, tapping the header
 * opens it in a modal image browser that has a close button. Building the page records a view
 * event through Insights, so each constructed page logs once.
 */
namespace AlroNia.Forms.Pages
{
    using System;
    using System.Collections.Generic;
    using Core.Data;
    using Core.ViewModels;
    using Views;
    using Xamarin;
    using Xamarin.Forms;

    public class OfferDetailPage : ContentPage
    {
        private readonly OfferViewModel _offerViewModel;

        public OfferDetailPage(OfferViewModel offerViewModel)
        {
            _offerViewModel = offerViewModel;
            Title = _offerViewModel.Offer.TagLine;
            BackgroundImage = "whitePatternBackgroundImage.png";

            var image = new WebCacheImage("siteDetailHeaderPlaceholderImage.png")
                        {
                            HeightRequest = 200
                        };
            
            // Without an image, the header keeps its placeholder and gets no tap gesture, so the
            // tap handler only runs for offers that have an image.
            if (_offerViewModel.Offer.Image != null)
            {
                image.SetBinding<Resource>(WebCacheImage.SourceProperty, r => r.RemoteUrl);
                image.BindingContext = _offerViewModel.Offer.Image;

                var imageTapGestureRecognizer = new TapGestureRecognizer{ NumberOfTapsRequired = 1 };
                imageTapGestureRecognizer.Tapped += ImageHeaderOnTapped;
                image.GestureRecognizers.Add(imageTapGestureRecognizer);
            }

            var descriptionLabel = new NittiRalrilioLightFontLabel {
                    Text = _offerViewModel.Offer.Description,
                    FontSize = 17
                };

            var relativeLayout = new RelativeLayout();
            relativeLayout.Children.Add(image,
                                        Constraint.Constant(0),
                                        Constraint.Constant(0),
                                        Constraint.RelativeToParent(p => p.Width),
                                        Constraint.Constant(200));

            // The label sits 20 from the left and 20 below the header's bottom edge, and is 40
            // narrower than the parent; on a 320-wide parent with the header ending at 200, it
            // lands at y 220 with width 280.
            relativeLayout.Children.Add(descriptionLabel,
                                        Constraint.Constant(20),
                                        Constraint.RelativeToView(image, (layout, view) => view.Bounds.Bottom + 20),
                                        Constraint.RelativeToParent(p => p.Width - 40));

            var scrollView = new ScrollView
                            {
                                Content = relativeLayout
                            };

            Content = scrollView;

            LogDidViewOfferEvent(_offerViewModel.Offer);
        }

        private void LogDidViewOfferEvent(Offer offer)
        {
            // The attribute joins the id and the site name with a dash; for example, offer 12 at
            // site Harbor gives 12-Harbor.
            var attributes = new Dictionary<string, string>{{"OfferIdName", string.Format("{0}-{1}", offer.Id, offer.Site.Name)}};
            Insights.Track("viewed_offer_detail", attributes);
        }

        private void ImageHeaderOnTapped(object sender, EventArgs eventArgs)
        {
            if (_offerViewModel.Offer.Image == null)
            {
                return;
            }
            var imageBrowserPage = new ImageBrowserPage(new List<Resource>{_offerViewModel.Offer.Image}, "siteOverviewPlaceholderImage.png")
            {
                Title = _offerViewModel.Offer.Site.Name
            };
            var tieNavPage = new TIENavigationPage(imageBrowserPage);
            // The close button pops the modal that this handler pushes, which returns to the
            // detail page.
            var closeButton = new ToolbarItem { Icon = "cancelButtonIcon.png", Command = new Command(() => Navigation.PopModalAsync()) };
            tieNavPage.ToolbarItems.Add(closeButton);
            Navigation.PushModalAsync(tieNavPage);
        }
    }
}
