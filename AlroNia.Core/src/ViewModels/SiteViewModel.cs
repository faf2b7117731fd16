/*
 * Wraps one Site for data binding and adds a distance to the current location, which other code
 * sets and the site itself does not hold. Each property setter skips unchanged values and
 * otherwise raises PropertyChanged with the property's name, so a bound view refreshes only on a
 * real change.
 */
using AlroNia.Core.Data;
using AlroNia.Core.Managers;
using Xamarin.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace AlroNia.Core.ViewModels
{
    public class SiteViewModel : INotifyPropertyChanged
    {
        #region variables

        Site _site;
        double _distanceToCurrentLocation;

        #endregion

        #region constructor

        /// <summary>
        /// Site has a private setter, so the constructor is the only place it is assigned and the
        /// wrapped site stays fixed for the life of this instance.
        /// </summary>
        public SiteViewModel(Site site)
        {
            Site = site;
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region properties

        public Site Site
        {
            get
            {
                return _site;
            }
            private set
            {
                if (_site == value)
                {
                    return;
                }
                _site = value;
                OnPropertyChanged("Site");
            }
        }

        public double DistanceToCurrentLocation
        {
            get
            {
                return _distanceToCurrentLocation;
            }
            set
            {
                // Exact double comparison: a recomputed distance equal to the stored one raises no
                // event.
                if (_distanceToCurrentLocation == value)
                {
                    return;
                }
                _distanceToCurrentLocation = value;
                OnPropertyChanged("DistanceToCurrentLocation");
            }
        }

        #endregion

        #region methods

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps a handler that unsubscribes after the null check
            // from causing a null call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
