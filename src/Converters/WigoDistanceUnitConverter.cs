/*
 * Maps each distance unit to its localized name. Anything that isn't a WigoDistanceUnit gives
 * null, and a unit with no case falls back to its enum text. Items lists every unit in
 * underlying-value order, and Instance is a shared stateless converter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(WigoDistanceUnit), typeof(string))]
    public class WigoDistanceUnitConverter : IValueConverter
    {
        public static readonly WigoDistanceUnit[] Items = (WigoDistanceUnit[])Enum.GetValues(typeof(WigoDistanceUnit));
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test comes before the cast, so null or a foreign type returns null instead
            // of throwing.
            if (!(value is WigoDistanceUnit))
                return null;
            switch ((WigoDistanceUnit)value)
            {
                case WigoDistanceUnit.Feet:
                    return ConvertersRes.WigoDistanceUnit_Feet;
                case WigoDistanceUnit.Kilometers:
                    return ConvertersRes.WigoDistanceUnit_Kilometers;
                case WigoDistanceUnit.Meters:
                    return ConvertersRes.WigoDistanceUnit_Meters;
                case WigoDistanceUnit.Miles:
                    return ConvertersRes.WigoDistanceUnit_Miles;
                case WigoDistanceUnit.NauticalMiles:
                    return ConvertersRes.WigoDistanceUnit_NauticalMiles;
                default:
                    // Reached for an undefined numeric value, which ToString renders as its
                    // number.
                    return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        public static readonly WigoDistanceUnitConverter Instance = new WigoDistanceUnitConverter();
    }
}
