/*
 * Fills the page with a web view that loads the given URL.
 */
using Xamarin.Forms;

namespace AlroNia.Forms.Pages
{
    public class WebViewPage : ContentPage
    {
        public WebViewPage(string url)
        {
            Content = new WebView {Source = url};
        }
    }
}
