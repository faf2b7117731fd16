/*
 * Shows a searchable, pull-to-refresh list of sites bound to a shared SitesViewModel, with toolbar
 * buttons that open a modal sort-and-filter page or push a map page. The constructor wires
 * platform-specific search events, binds the list's items and refreshing state to the view model,
 * and starts loading local sites without waiting for them. Tapping a row pushes a detail page.
 * Each time the page appears, site distances to the current location are updated, and each time it
 * disappears, the search text is cleared.
 */
using System;
using AlroNia.Core.Managers;
using AlroNia.Core.Repositories;
using AlroNia.Core.ViewModels;
using AlroNia.Forms.Views;
using Xamarin.Forms;

namespace AlroNia.Forms.Pages
{
    public class SitesListPage : ContentPage
    {
        readonly ListView _listView;
        readonly SitesViewModel _sitesViewModel;
        readonly SitesManager _sitesManager;
        readonly RepositoriesContainer _repositoriesContainer;

        readonly SearchBar _searchBar;

        public SitesListPage(SitesViewModel sitesViewModel, SitesManager sitesManager, RepositoriesContainer repositoriesContainer)
        {
            Title = "Locaties";
            BackgroundImage = "whitePatternBackgroundImage.png";
            _sitesViewModel = sitesViewModel;
            _sitesManager = sitesManager;
            _repositoriesContainer = repositoriesContainer;

            _searchBar = new SearchBar { Placeholder = "Zoek op naam of address", CancelButtonColor = Color.FromHex("e0282f") };

            // On iOS a search runs on every keystroke, and the search resets to empty when the bar
            // loses focus.
            if (Device.OS == TargetPlatform.iOS)
            {
                _searchBar.TextChanged += async (sender, args) => await _sitesViewModel.SearchSites(args.NewTextValue);
                _searchBar.Unfocused += async (sender, args) => await _sitesViewModel.SearchSites(string.Empty);
            }

            // On Android a search runs only when the search button is pressed, and TextChanged
            // resets the search only once the text becomes empty, for example after the cancel
            // button.
            if (Device.OS == TargetPlatform.Android)
            {
                _searchBar.SearchButtonPressed += async (sender, args) => await _sitesViewModel.SearchSites(_searchBar.Text);
                _searchBar.TextChanged +=  async (sender, args) =>
                {
                    if (string.IsNullOrEmpty(_searchBar.Text))
                        await _sitesViewModel.SearchSites(string.Empty);
                };
            }


            _listView = new ListView
            {
                RefreshCommand = _sitesViewModel.RefreshCommand,
                IsPullToRefreshEnabled = true,
                RowHeight = 100,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };

            var dataTemplate = new DataTemplate(typeof(SiteViewCell));
            _listView.ItemTemplate = dataTemplate;

            // These bindings resolve against the page's BindingContext, which is set to the view
            // model further down and inherited by the list.
            _listView.SetBinding<SitesViewModel>(ItemsView<Cell>.ItemsSourceProperty, vm => vm.SiteViewModels);
            // One-way binding keeps the refresh spinner in step with IsBusy, while pulling to
            // refresh runs RefreshCommand.
            _listView.SetBinding<SitesViewModel>(ListView.IsRefreshingProperty, vm => vm.IsBusy, BindingMode.OneWay);
            _listView.ItemSelected += ListViewOnItemSelected;

            var filterToolbarItem = new ToolbarItem { Icon = new FileImageSource { File = "filterButtonIcon.png" } };
            filterToolbarItem.Clicked += FilterToolbarItemOnClicked;
            var switchToMapViewToolbarItem = new ToolbarItem { Icon = new FileImageSource { File = "showMapButtonIcon.png" } };
            switchToMapViewToolbarItem.Clicked += SwitchToMapViewToolbarItemOnClicked;

            ToolbarItems.Add(filterToolbarItem);
            ToolbarItems.Add(switchToMapViewToolbarItem);

            var layout = new StackLayout();
            layout.Spacing = 0;
            layout.VerticalOptions = LayoutOptions.FillAndExpand;
            layout.Children.Add(_searchBar);
            layout.Children.Add(_listView);
            Content = layout;
            BindingContext = _sitesViewModel;

            // LoadSites is async void, so the constructor returns before the sites are loaded, and
            // the list fills in through the binding.
            LoadSites();
        }

        private void FilterToolbarItemOnClicked(object sender, EventArgs eventArgs)
        {
            var sitesSortAndFilterPage = new SortAndFilterPage(_repositoriesContainer, true);
            // When the filter page raises Filter, the shared view model reapplies filtering and
            // sorting to its local sites.
            sitesSortAndFilterPage.Filter += (o, args) => FilterAndSortSites();
            var navigationPage = new TIENavigationPage(sitesSortAndFilterPage);
            Navigation.PushModalAsync(navigationPage);
        }

        private void SwitchToMapViewToolbarItemOnClicked(object sender, EventArgs eventArgs)
        {
            // A new map view model is built on each click but shares the same SitesManager.
            var sitesMapViewModel = new SitesMapViewModel(_sitesManager);
            var sitesMapPage = new SitesMapPage(sitesMapViewModel, _repositoriesContainer);
            Navigation.PushAsync(sitesMapPage);
        }

        private async void ListViewOnItemSelected(object sender, SelectedItemChangedEventArgs selectedItemChangedEventArgs)
        {
            // Setting SelectedItem to null below raises ItemSelected again with a null item, and
            // this return keeps that second event from navigating.
            if (selectedItemChangedEventArgs.SelectedItem == null)
                return;

            var sitesDetailPage = new SiteDetailPage((SiteViewModel) selectedItemChangedEventArgs.SelectedItem);
            await Navigation.PushAsync(sitesDetailPage);
            // Clearing the selection after navigating lets the same row be tapped again later.
            _listView.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            UpdateSitesDistanceToCurrentLocation();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing the text raises TextChanged, which on both platforms searches with an empty
            // string, so the list is unfiltered when the page returns.
            _searchBar.Unfocus();
            _searchBar.Text = string.Empty;
        }

        private async void UpdateSitesDistanceToCurrentLocation()
        {
            await _sitesViewModel.UpdateDistanceToCurrentLocationForAllSites(false);
        }

        private void FilterAndSortSites()
        {
            _sitesViewModel.FilterAndSortLocalSites();
        }

        private async void LoadSites()
        {
            await _sitesViewModel.LoadLocalSites();
        }
    }
}
