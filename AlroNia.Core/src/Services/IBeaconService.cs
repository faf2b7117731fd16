using AlroNia.Core.Managers;

namespace AlroNia.Core.Services
{
    /// <summary>
    /// Platform beacon monitoring for the CALLELOR smart spaces.
    /// </summary>
    public interface IBeaconService
    {

        /// <summary>
        /// Must be set before monitoring starts.
        /// </summary>
        CallelorSmartSpacesManager CallelorSmartSpacesManager { get; set; }

        void StartMonitoringAllCallelorSmartSpaces();
        bool IsBluetoothEnabled();
    }
}
