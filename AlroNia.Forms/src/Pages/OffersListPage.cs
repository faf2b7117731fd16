/*
 * Lists the offers of an OffersViewModel, one OfferViewCell per item, by binding the list's items
 * to its OfferViewModels. The constructor starts loading local offers without awaiting it, so rows
 * arrive through the binding. Selecting a row pushes that offer's detail page.
 */
namespace AlroNia.Forms.Pages
{
    using System;
    using Core.ViewModels;
    using Views;
    using Xamarin.Forms;

    class OffersListPage : ContentPage
    {
        private readonly OffersViewModel _offersViewModel;

        public OffersListPage(OffersViewModel offersViewModel)
        {
            _offersViewModel = offersViewModel;

            BindingContext = _offersViewModel;

            Title = "Aandiedingen";
            BackgroundImage = "whitePatternBackgroundImage.png";

            var listView = new ListView
                {
                    HasUnevenRows = true, 
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
            listView.SetBinding<OffersViewModel>(ItemsView<Cell>.ItemsSourceProperty, vm => vm.OfferViewModels);
            var dataTemplate = new DataTemplate(typeof(OfferViewCell));
            listView.ItemTemplate = dataTemplate;

            listView.ItemSelected += ListViewOnItemSelected;

            Content = listView;

            loadOffers();
        }

        private async void ListViewOnItemSelected(object sender, SelectedItemChangedEventArgs selectedItemChangedEventArgs)
        {
            // Clearing the selection below raises ItemSelected again with a null item, and this
            // check ignores that second event.
            if (selectedItemChangedEventArgs.SelectedItem == null)
            {
                return;
            }

            var _selected = (OfferViewModel)selectedItemChangedEventArgs.SelectedItem;
            var offerDetailPage = new OfferDetailPage(_selected);
            await Navigation.PushAsync(offerDetailPage);

            // Deselecting after the push lets the same row be chosen again later.
            var listView = sender as ListView;
            listView.SelectedItem = null;
        }

        /// <summary>
        /// Declared async void so the constructor can start the load without waiting for it.
        /// </summary>
        private async void loadOffers()
        {
            await _offersViewModel.LoadLocalOffers();
        }
    }
}
