/*
 * List cell 80 units high showing a bold, centred "Powered by" caption above a 100×41 logo loaded
 * from a bundled file. Both are stacked vertically with 5 units of top padding.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
    public class PoweredByTaltetraViewCell : ViewCell
    {
        public PoweredByTaltetraViewCell()
        {
            Height = 80;

            NittiRalrilioBoldFontLabel poweredByLabel = new NittiRalrilioBoldFontLabel()
            {
                Text = "Powered by",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center,
            };

            Image taltetraImage = new Image() { Source = ImageSource.FromFile("taltetraLogo.png"), HeightRequest = 41, WidthRequest = 100 };

            StackLayout sl = new StackLayout() { Children = { poweredByLabel, taltetraImage }, Padding = new Thickness(0, 5, 0, 0), VerticalOptions = LayoutOptions.Start };

            View = sl;
        }
    }
}
