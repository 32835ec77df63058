/*
 * Converts a WigoCoordinate to text and back. Both directions use the binding's culture, so the
 * same culture formats the text and parses it back.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(Object), typeof(String))]
	public class WigoCoordinateConverter : IValueConverter
	{
		public static readonly WigoCoordinateConverter Instance = new WigoCoordinateConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// A null source, or one that is not a coordinate, shows as null.
			if (!(value is WigoCoordinate))
				return null;
			return ((WigoCoordinate)value).ToString(culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			String coordinateString = value as String;
			if (coordinateString == null)
				return null;
			// Empty or whitespace-only text converts to null, so clearing the field clears the
			// coordinate and Parse is never called.
			if (coordinateString.Trim().Length == 0)
				return null;
			return WigoCoordinate.Parse(coordinateString, culture);
		}
	}
}
