/*
 * Builds a list cell for an OfferViewModel. The cell shows the offer's cached remote image filling
 * the cell, with the site name over its lower half. One of two overlays is also shown, chosen by
 * IsFeatured. The image and name bindings are set once in the constructor. The featured choice,
 * including the cell height, is applied in OnBindingContextChanged each time the cell receives a
 * context, so a reused cell matches its new offer.
 */
using System;
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
    using AlroNia.Core.ViewModels;
    
    public class OfferViewCell : ViewCell
    {
        /// <summary>
        /// Kept as fields so OnBindingContextChanged can show exactly one of the two overlays.
        /// </summary>
        private readonly BoxView _offerOverlayBoxView;
        private readonly Image _offerOverlayImage;

        public OfferViewCell()
        {
            var webCacheImage = new WebCacheImage("siteOverviewPlaceholderImage.png");
            // The path runs through Offer and Image, so the bound URL follows whichever view model
            // is the current context.
            webCacheImage.SetBinding(WebCacheImage.SourceProperty, (OfferViewModel o) => o.Offer.Image.RemoteUrl);

            // Subscribed during construction so every later context assignment, including on
            // reuse, runs the handler.
            BindingContextChanged += OnBindingContextChanged;

            var siteNameLabel =
                new NittiRalrilioBoldFontLabel
                {
                    FontSize = 17,
                    TextColor = Color.White,
                    XAlign = TextAlignment.End,
                    YAlign = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End,
                };
            siteNameLabel.SetBinding(
                Label.TextProperty,
                (OfferViewModel o) => o.Offer.Site.Name);

            _offerOverlayBoxView = new BoxView
                {
                    BackgroundColor = Color.Gray,
                    Opacity = 0.7,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };

            _offerOverlayImage = new Image
                {
                    Source = "offerOverlayImage.png",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.Fill,
                };

            var layout =
                new RelativeLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };

            // Children added later draw on top, so the image is at the bottom, then the overlays,
            // then the label.
            layout.Children.Add(webCacheImage, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent(p => p.Width), Constraint.RelativeToParent(p => p.Height));
            // Covers the bottom quarter. In a 150-high cell it starts at y 112.5 and is 37.5 high.
            layout.Children.Add(_offerOverlayBoxView, Constraint.Constant(0), Constraint.RelativeToParent(p => p.Height * 0.75), Constraint.RelativeToParent(p => p.Width), Constraint.RelativeToParent(p => p.Height * 0.25));
            // Covers the right 55% of the width and the bottom 75% of the height. In a 250-high
            // featured cell it starts at y 62.5 and is 187.5 high.
            layout.Children.Add(_offerOverlayImage, Constraint.RelativeToParent(p => p.Width * 0.45), Constraint.RelativeToParent(p => p.Height * 0.25), Constraint.RelativeToParent(p => p.Width * 0.55), Constraint.RelativeToParent(p => p.Height * 0.75));

            // With End alignment the name sits bottom-right. For a 150-high cell the box runs from
            // y 65 to 140 and stops 20 short of the right edge.
            layout.Children.Add(siteNameLabel, Constraint.Constant(0), Constraint.RelativeToParent(p => p.Height / 2 - 10), Constraint.RelativeToParent(p => p.Width - 20), Constraint.RelativeToParent(p => p.Height / 2));
            View = layout;
        }

        private void OnBindingContextChanged(object sender, EventArgs eventArgs)
        {
            // A direct cast, so a context of any other type throws, while null passes through to
            // the check below.
            var viewModel = (OfferViewModel)BindingContext;

            // A list that lets its rows go (the offers reload after a sync) sets their context to null.
            if (viewModel == null)
            {
                return;
            }

            // Both branches set the height and both visibilities, so a reused cell never keeps the
            // previous offer's layout.
            if (viewModel.IsFeatured)
            {
                Height = 250;
                _offerOverlayImage.IsVisible = true;
                _offerOverlayBoxView.IsVisible = false;
            }
            else
            {
                Height = 150;
                _offerOverlayImage.IsVisible = false;
                _offerOverlayBoxView.IsVisible = true;
            }
        }
    }
}
