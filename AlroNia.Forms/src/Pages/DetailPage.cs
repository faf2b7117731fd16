/*
 * Lays out a page as three vertically stacked regions. At the top is a black horizontal scroll
 * view, 150 high, for header images. Below it is a one-row menu grid holding the buttons of the
 * given PageDetail list, and below that a blue scrollable content stack. Both scrollable stacks
 * start empty.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using AlroNia.Core.Data;
using AlroNia.Forms.Pages;
using AlroNia.Forms;

namespace AlroNia.Forms.Pages
{
    public class DetailPage : ContentPage
    {
        readonly ScrollView _imageHeaderScrollView;
        readonly StackLayout _imageHeaderStackLayout;

        readonly RelativeLayout _pageMenuRelativeLayout;


        readonly ScrollView _pageContentScrollView;
        readonly StackLayout _pageContentStackLayout;

        public DetailPage(List<PageDetail> pageDetails)
        {
            _imageHeaderStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            _imageHeaderScrollView = new ScrollView
            {
                HeightRequest = 150,
                BackgroundColor = Color.Black,
                Content = _imageHeaderStackLayout
            };

            _pageMenuRelativeLayout = new RelativeLayout
            {
                BackgroundColor = Color.Red,
                HeightRequest = 75
            };

            var pageMenuGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition ()
                },
                ColumnDefinitions = new ColumnDefinitionCollection(),
            };

            // Each PageDetail adds one default column, which sizes as a star share, and puts its
            // button in that column of row 0; with three details, each button gets a third of the
            // width. An empty list gives a grid with no columns, and a null list throws at Count.
            for (var i = 0; i < pageDetails.Count; i++)
            {
                var pageDetail = pageDetails[i];
                pageMenuGrid.ColumnDefinitions.Add(new ColumnDefinition());
                pageMenuGrid.Children.Add(pageDetail.PageMenuButton, i, 0);
            }

            _pageContentStackLayout = new StackLayout();
            _pageContentScrollView = new ScrollView()
            {
                BackgroundColor = Color.Blue,
                Content = _pageContentStackLayout
            };

            // Child order sets the top-to-bottom order: header, then menu, then content.
            var stackLayout = new StackLayout
				{
					Children = { _imageHeaderScrollView, pageMenuGrid, _pageContentScrollView }
				};

            Content = stackLayout;
        }


        public List<PageDetail> pageContents { get; set; }

        void viewImagesInFullScreenBrowser()
        {
        }


        void UpdateDetailPageMenuItems()
        {
        }


    }

    /// <summary>
    /// Pairs a page with the button that stands for it in the DetailPage menu; DetailPage's
    /// constructor uses only the button.
    /// </summary>
    public class PageDetail
    {
        public PageDetail(ContentPage contentPage, Button pageMenuButton)
        {
            ContentPage = contentPage;
            PageMenuButton = pageMenuButton;
        }

        public ContentPage ContentPage { get; set; }

        public Button PageMenuButton { get; set; }
    }

}
