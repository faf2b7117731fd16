// Stands in for the ExternalMaps plugin (ExternalMaps.Plugin.CrossExternalMaps): hands a
// navigation request to the phone's maps app. Here the request is recorded as the geo: URI the
// maps app would receive; on the phone (stubs/Android) it is also opened.
using System.Collections.Generic;
using System.Globalization;
using ExternalMaps.Plugin.Abstractions;

namespace ExternalMaps.Plugin.Abstractions
{
    public enum NavigationType
    {
        Default
    }
}

namespace ExternalMaps.Plugin
{
    public static class CrossExternalMaps
    {
        public static ExternalMapsImplementation Current { get; set; } = new ExternalMapsImplementation();
    }

    public class ExternalMapsImplementation
    {
        /// <summary>Every request, e.g. "geo:51.44,5.47?q=51.44,5.47(Muziekgebouw)".</summary>
        public List<string> Requests { get; } = new List<string>();

        public virtual void NavigateTo(string name, double latitude, double longitude, NavigationType navigationType = NavigationType.Default)
        {
            lock (Requests)
                Requests.Add(string.Format(CultureInfo.InvariantCulture, "geo:{0},{1}?q={0},{1}({2})", latitude, longitude, System.Uri.EscapeDataString(name ?? string.Empty)));
        }
    }
}
