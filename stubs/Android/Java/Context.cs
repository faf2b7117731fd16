// Stands in for Mono.Android's Android.Content.Context, as far as the AltBeacon stand-in names it
// (BeaconManager.GetInstanceForApplication). The Android stand-in adds its members in its own files.
namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
    }
}
