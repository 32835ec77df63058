/*
 * Converts between an optional distance and a bool: a null distance reads as true, and ConvertBack
 * turns true into null and false into a zero-meter distance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(WigoDistance), typeof(bool))]
    public class DistanceAlwaysConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
                return null;
            // For example, ConvertBack(false) gives 0 meters, and Convert then maps that back to
            // false, so the round trip holds.
            return new WigoDistance(0, WigoDistanceUnit.Meters);
        }
        #endregion
        public static readonly DistanceAlwaysConverter Instance = new DistanceAlwaysConverter();
    }
}
