/*
 * Builds map pins from stored sites and publishes a category-filtered list of them for a map.
 * Sites are loaded through the manager and each is wrapped in a SiteMapPin. The full list is kept
 * privately, and a subset chosen by the selected category filter is published. After each load or
 * filter change, ReloadMapCommand runs; this class never assigns it. Tapping a pin runs that pin's
 * DetailCommand with its site.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AlroNia.Core.Data;
using AlroNia.Core.Helpers;
using AlroNia.Core.Managers;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace AlroNia.Core.ViewModels
{
    public class SiteMapPin
    {
        public Pin MapPin;

        public Site Site;

        public SiteMapPin(Site site)
        {
            this.Site = site;

            var lat = site.Address.Latitude;
            var lng = site.Address.Longitude;
            // A latitude of 90 or more, or a longitude of 180 or more, returns early and leaves
            // MapPin null.
            if(!(lat < 90 && lng < 180)) return;

            var pos = new Position(lat, lng);
            MapPin = new Pin
            {
                Type = PinType.Place,
                Position = pos,
                Label = site.Name,
                Address = site.Address.AddressLine1
            };
            // DetailCommand is read when the click happens, so it can be assigned after
            // construction.
            MapPin.Clicked += (sender, args) =>
            {
                DetailCommand?.Execute(Site);
            };
        }

        public ICommand DetailCommand { get; set; }
    }

    public class SitesMapViewModel : SitesBaseViewModel
    {
        private ICommand reloadMapCommand;

        public ICommand ReloadMapCommand
        {
            get { return reloadMapCommand; }
            set
            {
                // Change is raised only when a different reference is assigned.
                if (reloadMapCommand == value)
                    return;

                reloadMapCommand = value;
                OnPropertyChanged("ReloadMapCommand");
            }
        }


        private List<SiteMapPin> siteMapPins;

        public List<SiteMapPin> SiteMapPins
        {
            get { return siteMapPins; }
            set
            {
                if (siteMapPins == value)
                    return;

                siteMapPins = value;
                OnPropertyChanged("SiteMapPins");
            }
        }

        private MapSpan defaultZoomToMapSpan;

        public MapSpan DefaultZoomToMapSpan
        {
            get { return defaultZoomToMapSpan; }
            set
            {
                if (defaultZoomToMapSpan == value)
                    return;

                defaultZoomToMapSpan = value;
                OnPropertyChanged("DefaultZoomToMapSpan");
            }
        }


        private List<SiteMapPin> _allSiteMapPins;

        public SiteMapPin GetSiteMapPin(string title)
        {
            // Returns the first pin whose site name equals the title, so duplicate names resolve
            // to the earliest loaded site; returns null when nothing matches.
            return _allSiteMapPins.FirstOrDefault(vm => vm.Site.Name == title);
        }

        public SitesMapViewModel(SitesManager sitesManager)
        {
            _sitesManager = sitesManager;
            _allSiteMapPins = new List<SiteMapPin>();
            SiteMapPins = new List<SiteMapPin>();

            var ralrilioCenter = new Position(51.439079, 5.477715);


            DefaultZoomToMapSpan = MapSpan.FromCenterAndRadius(ralrilioCenter, Distance.FromKilometers(2.2));
        }

        private readonly SitesManager _sitesManager;

        public override async Task LoadLocalSites()
        {
            var sites = await _sitesManager.GetLocalSitesWithChildren();
            // Every site gets a wrapper, including those whose MapPin stayed null.
            _allSiteMapPins = sites.Select(s => new SiteMapPin(s)).ToList();

            SiteMapPins = _allSiteMapPins;
            executeFilterSites();

            // Runs after the pin list is replaced, so the reload sees the filtered pins.
            ReloadMapCommand?.Execute(null);
        }

        private void executeFilterSites()
        {
            if (SelectedCategoryFilter == "Alle locaties")
            {
                SiteMapPins = _allSiteMapPins;
            }
            else
            {
                // A fresh list is built each time, so the setter's reference check always raises a
                // change here.
                SiteMapPins = _allSiteMapPins.Where(vm => vm.Site.Categories.Contains(SelectedCategoryFilter)).ToList();
            }
        }


        public override async Task SyncSites()
        {
            await _sitesManager.SyncSites();
            await LoadLocalSites();
            // Sent only after the local sites and pins have been rebuilt.
            MessagingCenter.Send<SitesBaseViewModel>(this, "DidSyncSites");
        }

        public override void FilterSitesIfNeeded()
        {
            var needsReload =
                SelectedCategoryFilter != Settings.SelectedCategoryFilter ||
                SelectedSortingOption != Settings.SelectedSiteSortOption;

            // When both values already match Settings, the pins are neither refiltered nor
            // reloaded.
            if (!needsReload) return;

            SelectedCategoryFilter = Settings.SelectedCategoryFilter;
            SelectedSortingOption = Settings.SelectedSiteSortOption;

            executeFilterSites();

            ReloadMapCommand?.Execute(null);
        }
    }
}
