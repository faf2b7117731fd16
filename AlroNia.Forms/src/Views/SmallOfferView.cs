/*
 * Builds a compact offer tile: a remote image over a placeholder fills the tile, a translucent
 * grey band covers its lower 35% and carries the site name, and a transparent top layer catches
 * single taps and passes them on through the public Tapped delegate. All four children share one
 * RelativeLayout whose constraints are recomputed from the parent's size, so the tile scales to
 * whatever space it is given.
 */
using System;
using Xamarin.Forms;
using AlroNia.Core;
using System.Linq.Expressions;
using AlroNia.Forms.Views;
using AlroNia.Core.Data;

namespace AlroNia.Forms.Views
{
	public class SmallOfferView : OfferView
    {
        /// <summary>
        /// A public delegate field rather than an event, so any caller can assign or replace it;
        /// the tap handler below raises it with this view as sender.
        /// </summary>
        public EventHandler Tapped;

		public SmallOfferView(Offer offer): base(offer)
		{
            WebCacheImage siteImage = new WebCacheImage("siteOverviewPlaceholderImage.png");

            // When the offer has no image, SourceUri is never set and only the placeholder file
            // shows.
            if (offer.Image != null)
            {
                // With offer.Image as the binding context, its RemoteUrl flows into SourceUri,
                // whose change handler starts the download.
                siteImage.SetBinding<Resource>(WebCacheImage.SourceProperty, r => r.RemoteUrl);
                siteImage.BindingContext = offer.Image;
            }

            var greyRectangle = new BoxView()
            {
                BackgroundColor = Color.Gray,
                Opacity = 0.7,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var siteLabel = new NittiRalrilioBoldFontLabel()
            {
                FontSize = 17.0f,
                TextColor = Color.White,
                Text = offer.Site.Name,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };

            var layout = new RelativeLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            // The field is read when the tap happens, so a handler assigned after construction
            // still receives taps; a null field makes the tap a no-op.
            tapGestureRecognizer.Tapped += (sender, args) =>
            {
                if (Tapped != null)
                {
                    Tapped(this, args);
                }
            };

            var contentView = new ContentView()
            {
                GestureRecognizers = { tapGestureRecognizer }
            };

            layout.Children.Add(siteImage,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) =>
                {
                    return p.Width;
                }),
                Constraint.RelativeToParent((p) =>
                {
                    return p.Height;
                })
            );


            // The band starts at 65% of the height and is 35% tall, so it ends at the bottom edge;
            // for a parent 200 tall it spans y 130 to 200.
            layout.Children.Add(greyRectangle,
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) =>
                {
                    return p.Height * 0.65;
                }),
                Constraint.RelativeToParent((p) =>
                {
                    return p.Width;
                }),
                Constraint.RelativeToParent((p) =>
                {
                    return p.Height * 0.35;
                })
            );

            layout.Children.Add(siteLabel,
                Constraint.Constant(0),
                Constraint.RelativeToParent((p) =>
                {
                    return p.Height * 0.65;
                }),
                Constraint.RelativeToParent((p) =>
                {
                    // Same frame as the band but 10 narrower from x 0, so the centred name sits 5
                    // units left of the band's centre.
                    return p.Width - 10;
                }),
                Constraint.RelativeToParent((p) =>
                {
                    return p.Height * 0.35;
                })
            );
                

            // Added last so it lies above the other three children and covers the whole tile for
            // taps.
            layout.Children.Add(contentView,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent((p) =>
                    {
                            return p.Width;
                    }),
                    Constraint.RelativeToParent((p) =>
                    {
                            return p.Height;
                    })
            );

            Content = layout;
		}
    }
}
