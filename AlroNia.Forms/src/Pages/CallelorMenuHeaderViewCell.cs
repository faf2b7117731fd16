/*
 * Menu header cell showing one image stretched to fill it, with a height of 268 on iOS, 315 on
 * Android and 0 on Windows Phone.
 */
using Xamarin.Forms;
using AlroNia.Core.Data;
using AlroNia.Forms.Helpers;

namespace AlroNia.Forms.Pages
{
    public class CallelorMenuHeaderViewCell : ViewCell
    {
        public CallelorMenuHeaderViewCell()
        {
			Height = Device.OnPlatform(268,315,0);
            View = new Image{Source = ImageSource.FromFile("callelorMenuHeaderImage.png"), Aspect = Aspect.Fill};
        }
    }
}
