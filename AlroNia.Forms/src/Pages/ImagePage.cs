/*
 * Shows one remote image across the whole page: a cache-backed image view fills the page, keeps
 * its aspect ratio, shows the given placeholder first, and gets its source by binding RemoteUrl
 * with the resource as binding context.
 */
namespace AlroNia.Forms.Pages
{
    using System.Linq.Expressions;
    using Core.Data;
    using Views;
    using Xamarin.Forms;

    public class ImagePage : ContentPage
    {
        private readonly Resource _resource;
        private readonly WebCacheImage _image;

        public ImagePage(Resource resource, string placeholder)
        {
            _resource = resource;

            _image = new WebCacheImage(placeholder)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };

            _image.SetBinding<Resource>(WebCacheImage.SourceProperty, r => r.RemoteUrl);
            _image.BindingContext = _resource;
            Content = _image;
        }
    }
}
