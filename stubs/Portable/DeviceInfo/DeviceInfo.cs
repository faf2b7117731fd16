// Stands in for the DeviceInfo plugin (DeviceInfo.Plugin.CrossDeviceInfo): the phone's platform,
// model and OS version, which the app sends with each beacon event. The host may set them.
using System;

namespace DeviceInfo.Plugin
{
    public static class CrossDeviceInfo
    {
        public static DeviceInfoImplementation Current { get; set; } = new DeviceInfoImplementation();
    }

    public class DeviceInfoImplementation
    {
        public string Platform { get; set; } = "Android";

        /// <summary>The machine that plays the phone.</summary>
        public string Model { get; set; } = Environment.MachineName;

        public string Version { get; set; } = Environment.OSVersion.Version.ToString();
    }
}
