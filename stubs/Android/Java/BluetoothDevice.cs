// Stands in for Mono.Android's Android.Bluetooth.BluetoothDevice: the binding's BeaconParser.FromScanData
// takes one; nothing is asked of it.
namespace Android.Bluetooth
{
    public partial class BluetoothDevice : Java.Lang.Object
    {
    }
}
