/*
 * Builds a 50-high settings row with a 25x25 icon, a bold text label and a switch, positioned in a
 * RelativeLayout against the parent's bounds. The cell exposes the switch through its own
 * IsToggled property, which reads and writes the inner switch directly, and its own Toggled event,
 * which relays the switch's event.
 */
using System;

using Xamarin.Forms;

namespace AlroNia.Forms.Views
{
    public class SettingsSwitchViewCell : ViewCell
    {
        readonly TieSwitch _switch;
        public SettingsSwitchViewCell(string text, string iconFileName)
        {
            this.Height = 50;
            var image = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
            };
            image.Source = ImageSource.FromFile(iconFileName);

            var nameLabel = new NittiRalrilioBoldFontLabel
            {
                Text = text,
                FontSize = 18
            };
            _switch = new TieSwitch();
            // The event is relayed only when something has subscribed; the sender passed on is the
            // inner switch, not this cell.
            _switch.Toggled += (sender, args) =>
            {
                if (Toggled != null)
                    Toggled(sender, args);
            };


            var layout = new RelativeLayout();
            // The icon sits 15 from the left edge and is centred vertically; with a parent centre
            // Y of 25 its top is 25 - 12.5 = 12.5.
            layout.Children.Add(
                image, Constraint.RelativeToParent((p) => { return p.Bounds.Left + 15; }),
                Constraint.RelativeToParent((p) => { return p.Bounds.Center.Y - (25 / 2.0); }),
                    Constraint.Constant(25),
                    Constraint.Constant(25));

            // The label starts 10 right of the icon, and its top is 10 above the vertical centre;
            // null width and height let it size itself.
            layout.Children.Add(nameLabel, Constraint.RelativeToView(image, (l, v1) => v1.Bounds.Right + 10),
                    Constraint.RelativeToParent((p) => { return p.Bounds.Center.Y - 10; }),
                    null, null);
            // iOS = Width 51, Android = 100
            var switchHeight = Device.OnPlatform(31, 50, 0);
            // Device.OnPlatform takes iOS, Android and Windows Phone values in that order, so the
            // last platform gets a zero-sized switch.
            var switchWidth = Device.OnPlatform(51, 100, 0);
            // The switch is right-aligned with a 10 gap: on iOS with a parent right edge of 320, x
            // = 320 - (51 + 10) = 259, and y = centre - 15 because 31 / 2 is integer division.
            layout.Children.Add(_switch,
                    Constraint.RelativeToParent((p) => { return p.Bounds.Right - (switchWidth + 10); }),
                    Constraint.RelativeToParent((p) => { return p.Bounds.Center.Y - (switchHeight / 2); }),
                    Constraint.Constant(switchWidth),
                    Constraint.Constant(switchHeight));

            View = layout;
        }

        public bool IsToggled
        {
            get { return _switch.IsToggled; }
            set { _switch.IsToggled = value; }
        }

        public event EventHandler<ToggledEventArgs> Toggled;
    }
}
