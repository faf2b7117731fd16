// Stands in for the Geolocator plugin (Geolocator.Plugin.CrossGeolocator): the phone's location
// service. The host sets whether it exists, whether it is switched on and the current fix.
using System;
using System.Threading.Tasks;
using Geolocator.Plugin.Abstractions;

namespace Geolocator.Plugin.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}

namespace Geolocator.Plugin
{
    public static class CrossGeolocator
    {
        public static GeolocatorImplementation Current { get; set; } = new GeolocatorImplementation();
    }

    public class GeolocatorImplementation
    {
        public bool IsGeolocationAvailable { get; set; } = true;

        /// <summary>Location switched on in the phone's settings (the host's `location on|off`).</summary>
        public bool IsGeolocationEnabled { get; set; } = true;

        public double DesiredAccuracy { get; set; }

        /// <summary>The phone's current fix; null while it has none.</summary>
        public Position CurrentPosition { get; set; }

        /// <summary>
        /// A copy of the current fix. Without a fix (or with location off) no position arrives:
        /// the request times out after timeoutMilliseconds with a TimeoutException.
        /// </summary>
        public async Task<Position> GetPositionAsync(int timeoutMilliseconds)
        {
            var fix = CurrentPosition;
            if (!IsGeolocationAvailable || !IsGeolocationEnabled || fix == null)
            {
                await Task.Delay(timeoutMilliseconds);
                throw new TimeoutException("No location fix within " + timeoutMilliseconds + " ms.");
            }
            return new Position { Latitude = fix.Latitude, Longitude = fix.Longitude };
        }
    }
}
