/*
 * Formats a distance, treated as kilometres, as display text for one-way bindings: values under 1
 * become whole metres and the rest kilometres rounded to two decimals.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace AlroNia.Forms.ValueConverters
{
    public class DistanceToCurrentLocationConverter : IValueConverter
    {
        #region constructor
        public DistanceToCurrentLocationConverter()
	    {

	    }
        #endregion constructor

        #region IValueConverter implementation
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding value must be a boxed double; any other type fails this cast.
            double distance = (double) value;
            string result = "N/A";
            // Example: 0.4567 gives 457 m and 3.14159 gives 3.14 km; negative values also take the
            // metres branch.
            if (distance < 1)
            {
                double metersTemp = Math.Round(distance * 1000, 0);
                result = string.Format("{0} m", metersTemp);
            }
            else
            {
                double kmTemp = Math.Round(distance, 2);
                result = string.Format("{0} km", kmTemp);
            }

            return result;
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any two-way binding that writes back through this converter will throw here.
            throw new NotImplementedException();
        }
        #endregion IValueConverter implementation
    }
}
