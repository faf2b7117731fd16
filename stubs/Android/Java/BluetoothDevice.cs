// Stands in for Mono.Android's Android.Bluetooth.BluetoothDevice: 001's BeaconParser.FromScanData
// takes one; nothing is asked of it.
namespace Android.Bluetooth
{
    public partial class BluetoothDevice : Java.Lang.Object
    {
    }
}
