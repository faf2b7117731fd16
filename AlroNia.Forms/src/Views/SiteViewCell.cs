/*
 * Builds a list cell for a SiteViewModel binding context: a thumbnail on the left, then the site's
 * name, summary and distance from the current location on the right. Each child binds through a
 * typed expression against the cell's BindingContext, so the context must be a SiteViewModel for
 * the paths to resolve. The children are placed in a 100-high grid with three columns and three
 * rows, where the thumbnail spans every row and the text fills the rest.
 */
using AlroNia.Core.ViewModels;
using AlroNia.Forms.ValueConverters;
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
    public class SiteViewCell : ViewCell
    {
        private readonly WebCacheImage _thumbImage;

        public SiteViewCell()
            : base()
        {
            // The image is built with a placeholder file name, and its Source is then bound to the
            // site's remote overview image URL.
            _thumbImage = new WebCacheImage("siteOverviewPlaceholderImage.png")
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
            };
            _thumbImage.SetBinding(WebCacheImage.SourceProperty, (SiteViewModel sm) => sm.Site.OverviewImage.RemoteUrl);

            var nameLabel = new RalrilioTypeFontLabel
            {
                TextColor = Color.FromHex("e0282f"),
                FontSize = 17,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            nameLabel.SetBinding(RalrilioTypeFontLabel.TextProperty, (SiteViewModel s) => s.Site.Name);

            var summaryLabel = new NittiRalrilioLightFontLabel
            {
                FontSize = 15,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            // Binds through RalrilioTypeFontLabel.TextProperty on a NittiRalrilioLightFontLabel,
            // so the summary follows only if both labels share that property.
            summaryLabel.SetBinding(RalrilioTypeFontLabel.TextProperty, (SiteViewModel s) => s.Site.Summary);

            var image = new Image()
            {
                HeightRequest = 15,
                WidthRequest = 15,
            };
            image.Source = ImageSource.FromFile("siteDistanceToCurrentLocationIcon.png");

            var distanceToCurrentLocation = new NittiRalrilioLightFontLabel
            {
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                XAlign = TextAlignment.Center
            };

            // The binding is one-way, and the converter turns the view model's distance into the
            // label's text.
            distanceToCurrentLocation.SetBinding(NittiRalrilioLightFontLabel.TextProperty,
                (SiteViewModel s) => s.DistanceToCurrentLocation, BindingMode.OneWay, new DistanceToCurrentLocationConverter());

            var label1Layout = new StackLayout { Padding = new Thickness(5, 5, 5, 5), Children = { nameLabel } };

            // The summary area is fixed at 45 high, so the name row, the summary and the 20-high
            // distance row fit within the grid's requested 100.
            var label2Layout = new StackLayout { Padding = new Thickness(5, 0, 5, 0), HeightRequest = 45, Children = { summaryLabel } };

            var label3Layout = new StackLayout
            {
                Padding = new Thickness(0, 0, 5, 5),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { image, distanceToCurrentLocation }
            };

            // The first column is a fixed 100 wide for the thumbnail, and the two unsized columns
            // split the remaining width equally. The first two rows size to their content, and the
            // last row is fixed at 20.
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HeightRequest = 100,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(100) },
                    new ColumnDefinition(),
                    new ColumnDefinition()
                },
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = new GridLength(20)}
                }
            };

            // The arguments are left, right, top and bottom, with right and bottom exclusive, so
            // the thumbnail fills column 0 across rows 0 to 2.
            grid.Children.Add(_thumbImage, 0, 1, 0, 3);

            // The name and the summary below it each span columns 1 and 2.
            grid.Children.Add(label1Layout, 1, 3, 0, 1);

            grid.Children.Add(label2Layout, 1, 3, 1, 2);

            // The distance row occupies only the last column, and EndAndExpand pushes it to the
            // cell's bottom-right corner.
            grid.Children.Add(label3Layout, 2, 3, 2, 3);

            View = grid;
        }
    }
}
