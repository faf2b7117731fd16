[assembly: Xamarin.Forms.Dependency(typeof(AlroNia.Droid.Services.BeaconServiceAndroid))]
namespace AlroNia.Droid.Services
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using AltBeaconOrg.BoundBeacon;
    using Core.Managers;
    using Core.Repositories;
    using Core.Services;
    using Core.Web;
    using Repositories;
    using MonitorNotifier = iBeaconNotifiers.MonitorNotifier;

    /// <summary>
    /// Monitors one beacon region per CALLELOR smart space through the application's beacon
    /// manager. Runs as the app's IBeaconService and, after boot, as a started service that builds
    /// its own smart spaces manager.
    /// </summary>
    [Service]
    public class BeaconServiceAndroid: Service, IBeaconService, IBeaconConsumer
    {
        private readonly BeaconManager _beaconManager = BeaconManager.GetInstanceForApplication(Application.Context);

        private bool _isBeaconServiceConnected;

        public CallelorSmartSpacesManager CallelorSmartSpacesManager { get; set; }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Started after boot, without the app: the manager is built the way the boot receiver
            // builds its services.
            if (CallelorSmartSpacesManager == null)
            {
                var repositoriesContainer = new RepositoriesContainer(new SqliteAndroid());
                CallelorSmartSpacesManager = new CallelorSmartSpacesManager(new OAuth2WebClient(), repositoriesContainer, new NotificationServiceAndroid());
            }
            StartMonitoringAllCallelorSmartSpaces();
            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        /// <summary>
        /// The first call binds to the beacon manager; monitoring starts once its service is
        /// connected.
        /// </summary>
        public void StartMonitoringAllCallelorSmartSpaces()
        {
            if (_isBeaconServiceConnected)
            {
                MonitorAllCallelorSmartSpaces();
            }
            else
            {
                _beaconManager.Bind(this);
            }
        }

        public bool IsBluetoothEnabled()
        {
            return _beaconManager.CheckAvailability();
        }

        public void OnBeaconServiceConnect()
        {
            _isBeaconServiceConnected = true;
            _beaconManager.SetMonitorNotifier(new MonitorNotifier(CallelorSmartSpacesManager));
            MonitorAllCallelorSmartSpaces();
        }

        /// <summary>
        /// One region per smart space, named by its id; a missing major or minor matches any.
        /// </summary>
        private async void MonitorAllCallelorSmartSpaces()
        {
            foreach (var callelorSmartSpace in await CallelorSmartSpacesManager.GetAllCallelorSmartSpacesAsync())
            {
                var region = new Region(callelorSmartSpace.Id.ToString(),
                    Identifier.Parse(callelorSmartSpace.Uuid),
                    callelorSmartSpace.Major.HasValue ? Identifier.Parse(callelorSmartSpace.Major.ToString()) : null,
                    callelorSmartSpace.Minor.HasValue ? Identifier.Parse(callelorSmartSpace.Minor.ToString()) : null);
                _beaconManager.StartMonitoringBeaconsInRegion(region);
            }
        }
    }
}
