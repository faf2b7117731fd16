/*
 * Holds the intent action string for beacon events and the keys naming the region, event type and
 * region id.
 */
namespace AlroNia.Core.Constants
{
    public static class BeaconIntent
    {
        public const string BeaconEventsIntentAction = "com.taltetra.android.AlroNia.BeaconEvents";
        public const string BeaconRegion = "BeaconRegion";
        public const string EventType = "EventType";
        public const string BeaconRegionUniqueId = "BeaconRegionUniqueId";
    }
}
