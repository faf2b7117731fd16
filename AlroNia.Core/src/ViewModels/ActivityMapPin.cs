/*
 * Wraps an activity as a map pin that carries its title and address. Clicking the pin runs a
 * command that can be set at any time. The pin is built only once, in the constructor, from the
 * activity's coordinates.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms.Maps;

using AlroNia.Core.Data;

namespace AlroNia.Core.ViewModels
{
    public class ActivityMapPin
    {
        public readonly Activity Activity;

        public ActivityMapPin(Activity activity)
        {
            Activity = activity;

            double latitude = Activity.Latitude;
            double longitude = Activity.Longitude;

            // Only upper bounds are checked: a latitude of 90 or a longitude of 180 or more leaves
            // MapPin null, while negative values pass.
            if (latitude < 90 && longitude < 180)
            {
                var position = new Position(latitude, longitude);
                MapPin = new Pin
                {
                    Type = PinType.Place,
                    Position = position,
                    Label = Activity.Title,
                    Address = activity.Address
                };
                // DetailCommand is read when the click happens, not at construction, so it may be
                // set later. If it is null, the click does nothing.
                MapPin.Clicked += (s, args) =>
                {
                    if (DetailCommand != null)
                        DetailCommand.Execute(Activity);
                };
            }
        }

        public ICommand DetailCommand { get; set; }

        public Pin MapPin { get; set; }
    }
}
