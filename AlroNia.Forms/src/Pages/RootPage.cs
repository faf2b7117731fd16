/*
 * Shows a single image stretched over the whole page with zero padding; the Image is a readonly
 * field, so outside code can set its properties but cannot replace it.
 */
using Xamarin.Forms;
using AlroNia.Forms.Views;

namespace AlroNia.Forms.Pages
{
	public class RootPage : ContentPage
	{
        public readonly Image Image;

	    public RootPage ()
	    {
	        Image = new Image
	        {
	            Aspect = Aspect.Fill,
	            HorizontalOptions = LayoutOptions.FillAndExpand,
	            VerticalOptions = LayoutOptions.FillAndExpand
	        };

            Padding = new Thickness(0, 0, 0, 0);
	        Content = this.Image;
	    }
	}
}
