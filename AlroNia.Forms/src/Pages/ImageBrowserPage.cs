/*
 * Shows a list of resources as a swipeable CarouselPage: one ImagePage per resource, in list
 * order, each given the same placeholder and that resource as its BindingContext.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using AlroNia.Core.Data;
using AlroNia.Forms.Pages;

namespace AlroNia.Forms.Pages
{
    public class ImageBrowserPage : CarouselPage
    {
        readonly List<Resource> _resources;

        public ImageBrowserPage(List<Resource> resources, string imagePlaceholder)
        {
            _resources = resources;

            foreach (var resource in _resources)
            {
                var page = new ImagePage(resource, imagePlaceholder) { BindingContext = resource };
                Children.Add(page);
            }
        }
    }
}
