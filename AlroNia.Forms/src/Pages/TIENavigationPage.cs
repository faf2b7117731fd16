/*
 * Wraps a root page in a NavigationPage with a white bar and bar text in a fixed hex colour.
 */
using AlroNia.Forms;
using Xamarin.Forms;

namespace AlroNia.Forms.Pages
{
    public class TIENavigationPage : NavigationPage
{
        public TIENavigationPage(Page rootPage) : base(rootPage)
        {
            BarBackgroundColor = Color.White;
            BarTextColor = Color.FromHex("e0282f");
        }
    }
}
