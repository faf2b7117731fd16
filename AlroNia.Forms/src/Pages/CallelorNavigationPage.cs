/*
 * Navigation page that applies one fixed bar background colour and white bar text to every page it
 * hosts.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Pages
{
    public class CallelorNavigationPage : NavigationPage
    {
        public CallelorNavigationPage(Page rootPage) : base(rootPage)
        {
            BarBackgroundColor = Color.FromHex("7FCFDD");
            BarTextColor = Color.White;
        }
    }
}
