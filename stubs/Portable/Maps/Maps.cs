// Stands in for Xamarin.Forms.Maps: a Map view holding its pins and visible region, pins the host
// taps (Pin.SendTap raises Clicked), and the Position / Distance / MapSpan values.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public readonly record struct Position(double Latitude, double Longitude);

    public readonly record struct Distance(double Meters)
    {
        public static Distance FromMeters(double meters)
        {
            return new Distance(meters);
        }

        public static Distance FromKilometers(double kilometers)
        {
            return new Distance(kilometers * 1000);
        }
    }

    /// <summary>Compared by value (center and radius).</summary>
    public sealed record MapSpan(Position Center, Distance Radius)
    {
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan(center, radius);
        }
    }

    public enum PinType
    {
        Place
    }

    public class Pin
    {
        public PinType Type { get; set; }
        public Position Position { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }

        public event EventHandler Clicked;

        /// <summary>The host's tap on this pin.</summary>
        public void SendTap()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Map : View
    {
        private MapSpan _visibleRegion;

        public Map(MapSpan region)
        {
            _visibleRegion = region;
        }

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public bool IsShowingUser { get; set; }

        public MapSpan VisibleRegion
        {
            get { return _visibleRegion; }
        }

        public void MoveToRegion(MapSpan region)
        {
            _visibleRegion = region;
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }
}
