/*
 * Builds a large tappable tile for one offer: the offer image fills the tile, an overlay image
 * covers its lower right part and the site name is right-aligned in the lower half. An empty
 * ContentView is laid over everything to catch taps and raise Tapped with the view as sender. The
 * image binding uses the offer's Image resource as its own BindingContext, independent of the
 * view's.
 */
using System;
using Xamarin.Forms;
using AlroNia.Core.Data;

namespace AlroNia.Forms.Views
{
	public class BigOfferView : OfferView
	{
		/// <summary>
		/// A plain delegate field; while null, taps are ignored.
		/// </summary>
		public EventHandler Tapped;

		public BigOfferView (Offer offer) : base(offer)
		{
			
			#region Images

			var offerImage = new WebCacheImage ("siteOverviewPlaceholderImage.png");
			
			// Without an image the placeholder stays and no binding is made.
			if (offer.Image != null) 
			{
				offerImage.SetBinding<Resource> (WebCacheImage.SourceProperty, r => r.RemoteUrl);
				offerImage.BindingContext = offer.Image;
			}

			var offerImageOverlay = new Image {
				Source = "offerOverlayImage.png",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Aspect = Aspect.Fill
			};

			#endregion

			#region Text

			// The site name is read once here rather than bound, so offer.Site must not be null.
			var label = new NittiRalrilioBoldFontLabel () {
				FontSize = 22,
				TextColor = Color.White,
				Text = offer.Site.Name,
				XAlign = TextAlignment.End,
				YAlign = TextAlignment.End,
				VerticalOptions = LayoutOptions.End
			};

			#endregion

			#region Gestures

			var layout = new RelativeLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			// Added last, so it lies over all other children and receives taps anywhere on the
			// tile.
			var slideShowContentView = new ContentView();

			var tapGestureRecognizer = new TapGestureRecognizer {
				NumberOfTapsRequired = 1,
			};

			tapGestureRecognizer.Tapped += (object sender, EventArgs args) => {
				
				if(Tapped != null)
					Tapped(this, args);
			};

			slideShowContentView.GestureRecognizers.Add(tapGestureRecognizer);

			#endregion

			layout.Children.Add (offerImage,
				Constraint.Constant (0),
				Constraint.Constant (0),
				Constraint.RelativeToParent (p => {
					return p.Width;
				}),
				Constraint.RelativeToParent (p => {
					return p.Height;
				}));

			// Covers the right 55% and bottom 75%: in a 400 x 300 tile it starts at (180, 75) and
			// is 220 x 225.
			layout.Children.Add (offerImageOverlay,
				Constraint.RelativeToParent (p => {
					return p.Width * 0.45;
				}),
				Constraint.RelativeToParent (p => {
					return p.Height * 0.25;
				}),
				Constraint.RelativeToParent (p => {
					return p.Width * 0.55;
				}),
				Constraint.RelativeToParent (p => {
					return p.Height * 0.75;
				}));

			// The label runs from 10 above mid-height to 10 above the bottom, with a 20 right
			// margin; end alignment keeps the text at its bottom right.
			layout.Children.Add (label,
				Constraint.Constant (0),
				Constraint.RelativeToParent (p => {
					return (p.Height / 2) - 10;
				}),
				Constraint.RelativeToParent (p => {
					return p.Width - 20;
				}),
				Constraint.RelativeToParent (p => {
					return p.Height /2;
				}));

			layout.Children.Add(slideShowContentView,
				Constraint.Constant (0),
				Constraint.Constant (0),
				Constraint.RelativeToParent (p => {
					return p.Width;
				}),
				Constraint.RelativeToParent (p => {
					return p.Height;
				}));

			this.HeightRequest = 300;

			Content = layout;
		}
	}
}
