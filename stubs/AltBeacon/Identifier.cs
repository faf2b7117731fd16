// Stands in for the AltBeacon library's org.altbeacon.beacon.Identifier as its C# binding shows it:
// one beacon identifier (a UUID, or a number such as major and minor), compared by value.
namespace AltBeaconOrg.BoundBeacon
{
    using System;

    public sealed partial class Identifier : Java.Lang.Object
    {
        private readonly string _value;

        private Identifier(string value)
        {
            _value = value;
        }

        public static Identifier Parse(string stringValue)
        {
            Guid uuid;
            int number;
            if (Guid.TryParse(stringValue, out uuid))
                return new Identifier(uuid.ToString("D"));
            if (int.TryParse(stringValue, out number) && number >= 0)
                return new Identifier(number.ToString());
            throw new ArgumentException("Unable to parse Identifier: " + stringValue);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Identifier;
            return other != null && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
