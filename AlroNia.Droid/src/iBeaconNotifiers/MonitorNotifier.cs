/*
 * Passes AltBeacon region monitoring events to the smart-spaces manager: entering or leaving a
 * region sends the region's UniqueId, parsed as an integer, to the manager's async enter or exit
 * handler.
 */
namespace AlroNia.Droid.iBeaconNotifiers
{
    using System;
    using AltBeaconOrg.BoundBeacon;
    using Core.Managers;

    /// <summary>
    /// It derives from Java.Lang.Object so the Java beacon library can hold it as a listener.
    /// </summary>
    public class MonitorNotifier : Java.Lang.Object, IMonitorNotifier
    {
        private readonly CallelorSmartSpacesManager _callelorSmartSpacesManager;

        public MonitorNotifier(CallelorSmartSpacesManager callelorSmartSpacesManager)
        {
            _callelorSmartSpacesManager = callelorSmartSpacesManager;
        }

        /// <summary>
        /// State-determination callbacks are received but ignored.
        /// </summary>
        public void DidDetermineStateForRegion(int state, Region region)
        {
        }

        public async void DidEnterRegion(Region region)
        {
            // UniqueId must hold an integer; otherwise int.Parse throws inside this async void
            // method, and the caller cannot observe the exception.
            await _callelorSmartSpacesManager.DidEnterAsync(int.Parse(region.UniqueId));
        }

        public async void DidExitRegion(Region region)
        {
            await _callelorSmartSpacesManager.DidExitAsync(int.Parse(region.UniqueId));
        }
    }
}
