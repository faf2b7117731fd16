// Stands in for the AltBeacon library's callback interfaces as its C# binding shows them
// (org.altbeacon.beacon MonitorNotifier, RangeNotifier, BeaconDataNotifier, BeaconData,
// BeaconConsumer). The binding holds their invokers; AlroNia.Droid's
// iBeaconNotifiers/MonitorNotifier implements one.
namespace AltBeaconOrg.BoundBeacon
{
    using System.Collections.Generic;
    using Android.Runtime;

    public partial interface IMonitorNotifier : IJavaObject
    {
        void DidDetermineStateForRegion(int p0, Region p1);
        void DidEnterRegion(Region p0);
        void DidExitRegion(Region p0);
    }

    public partial interface IRangeNotifier : IJavaObject
    {
        void DidRangeBeaconsInRegion(ICollection<Beacon> p0, Region p1);
    }

    public partial interface IBeaconDataNotifier : IJavaObject
    {
        void BeaconDataUpdate(Beacon p0, IBeaconData p1, Client.DataProviderException p2);
    }

    public partial interface IBeaconData : IJavaObject
    {
    }

    /// <summary>What binds to the BeaconManager; told once the beacon service is connected.</summary>
    public partial interface IBeaconConsumer : IJavaObject
    {
        void OnBeaconServiceConnect();
    }
}
