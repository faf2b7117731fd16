// Stands in for the AltBeacon library's org.altbeacon.beacon.BeaconManager as its C# binding shows
// it: one manager per application that consumers bind to, keeping the monitored regions and the
// monitor notifier. The phone's Bluetooth is the host's (BeaconManager.Host): it reports beacons
// seen and lost, and the manager calls DidEnterRegion/DidExitRegion (then
// DidDetermineStateForRegion) once per enter and exit of each monitored region.
namespace AltBeaconOrg.BoundBeacon
{
    using System.Collections.Generic;
    using System.Linq;
    using Android.Content;

    public partial class BeaconManager : Java.Lang.Object
    {
        // MonitorNotifier.Inside and Outside (the constants live in the binding).
        private const int Inside = 1;
        private const int Outside = 0;

        private static BeaconManager _instance;

        private readonly List<IBeaconConsumer> _consumers = new List<IBeaconConsumer>();
        private readonly List<Region> _monitoredRegions = new List<Region>();
        private readonly HashSet<Region> _regionsInside = new HashSet<Region>();
        private IMonitorNotifier _monitorNotifier;

        private BeaconManager()
        {
        }

        public static BeaconManager GetInstanceForApplication(Context context)
        {
            return _instance ?? (_instance = new BeaconManager());
        }

        /// <summary>The beacon service connects at once; a consumer already bound is not told again.</summary>
        public void Bind(IBeaconConsumer consumer)
        {
            if (_consumers.Contains(consumer))
                return;
            _consumers.Add(consumer);
            consumer.OnBeaconServiceConnect();
        }

        public void SetMonitorNotifier(IMonitorNotifier notifier)
        {
            _monitorNotifier = notifier;
        }

        public ICollection<Region> MonitoredRegions
        {
            get { return _monitoredRegions.ToList(); }
        }

        /// <summary>A region with the same unique id replaces the one monitored; a beacon already
        /// in sight enters it at once.</summary>
        public void StartMonitoringBeaconsInRegion(Region region)
        {
            _monitoredRegions.Remove(region);
            _monitoredRegions.Add(region);
            Update(region);
        }

        public void StopMonitoringBeaconsInRegion(Region region)
        {
            _monitoredRegions.Remove(region);
            _regionsInside.Remove(region);
        }

        /// <summary>Whether Bluetooth is on (the real library throws when the phone has no Bluetooth LE).</summary>
        public bool CheckAvailability()
        {
            return Host.IsBluetoothOn;
        }

        private void Update(Region region)
        {
            bool inside = Host.Visible.Any(region.MatchesBeacon);
            if (inside == _regionsInside.Contains(region))
                return;
            _regionsInside.Remove(region);
            if (inside)
                _regionsInside.Add(region);
            if (_monitorNotifier == null)
                return;
            if (inside)
                _monitorNotifier.DidEnterRegion(region);
            else
                _monitorNotifier.DidExitRegion(region);
            _monitorNotifier.DidDetermineStateForRegion(inside ? Inside : Outside, region);
        }

        /// <summary>The phone's Bluetooth, played by the host.</summary>
        public static partial class Host
        {
            internal static readonly HashSet<Beacon> Visible = new HashSet<Beacon>();

            public static bool IsBluetoothOn { get; set; } = true;

            public static void See(string uuid, int major, int minor)
            {
                if (Visible.Add(ToBeacon(uuid, major, minor)))
                    UpdateAll();
            }

            public static void Lose(string uuid, int major, int minor)
            {
                if (Visible.Remove(ToBeacon(uuid, major, minor)))
                    UpdateAll();
            }

            private static Beacon ToBeacon(string uuid, int major, int minor)
            {
                return new Beacon(Identifier.Parse(uuid), Identifier.Parse(major.ToString()), Identifier.Parse(minor.ToString()));
            }

            private static void UpdateAll()
            {
                if (_instance == null)
                    return;
                foreach (var region in _instance._monitoredRegions.ToList())
                    _instance.Update(region);
            }
        }
    }
}
