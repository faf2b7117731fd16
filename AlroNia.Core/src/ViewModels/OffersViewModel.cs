/*
 * Keeps a bindable list of offers: LoadLocalOffers reads every offer with its children from the
 * offers repository, wraps each in an OfferViewModel flagged when it is first or last, and swaps
 * in a new collection. Replacing the collection raises PropertyChanged for OfferViewModels, so
 * bound views rebind to the new list. Loads run on each "DidSyncSites" message or when called
 * directly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AlroNia.Core.Repositories;
using Xamarin.Forms;

namespace AlroNia.Core.ViewModels
{
    public class OffersViewModel : INotifyPropertyChanged
    {
        private readonly RepositoriesContainer _repositoriesContainer;
        private ObservableCollection<OfferViewModel> _offerViewModels;

        public OffersViewModel(RepositoriesContainer repositoriesContainer)
        {
            _repositoriesContainer = repositoriesContainer;
            OfferViewModels = new ObservableCollection<OfferViewModel>();

            // Reloads the offers after every site sync, from the list or from the map.
            MessagingCenter.Subscribe<SitesViewModel>(this, "DidSyncSites", async sender =>
            {
                await LoadLocalOffers();
            });
            MessagingCenter.Subscribe<SitesBaseViewModel>(this, "DidSyncSites", async sender =>
            {
                await LoadLocalOffers();
            });
        }

        public ObservableCollection<OfferViewModel> OfferViewModels
        {
            get { return _offerViewModels; }
            private set
            {
                // Reference comparison; only a different collection object raises a notification.
                if (_offerViewModels == value)
                {
                    return;
                }
                _offerViewModels = value;
                OnPropertyChanged("OfferViewModels");
            }
        }

        public async Task LoadLocalOffers()
        {
            var offers = (await _repositoriesContainer.OffersRepository.GetAllWithChildrenAsync(true)).ToList();
            var offerViewModels = new List<OfferViewModel>();
            var index = 0;

            foreach (var offer in offers)
            {
                // The left operand always runs first, so index advances once per offer; with three
                // offers the flags come out true, false, true, and a single offer is flagged true.
                var isFirstOrLast = index++ == 0 || offers.Count() == index;
                offerViewModels.Add(new OfferViewModel(offer, isFirstOrLast));
            }

            // Building a new collection raises one property change rather than one per added item.
            OfferViewModels = new ObservableCollection<OfferViewModel>(offerViewModels);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first stops an unsubscribe between the null check and the call
            // from invoking null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
