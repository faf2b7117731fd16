// Stands in for the AltBeacon library's org.altbeacon.beacon.client.DataProviderException as its
// C# binding shows it; the binding's BeaconDataNotifier invoker names it.
namespace AltBeaconOrg.BoundBeacon.Client
{
    public partial class DataProviderException : Java.Lang.Exception
    {
    }
}
