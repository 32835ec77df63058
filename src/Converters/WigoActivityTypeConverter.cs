/*
 * Turns a WigoActivityType into a localized label from ConvertersRes for display. Items offers
 * every declared activity type, and Instance is a shared converter object. Values that are not of
 * this enum give null.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(WigoActivityType), typeof(string))]
	public class WigoActivityTypeConverter : IValueConverter
	{
		public static readonly WigoActivityType[] Items = (WigoActivityType[])Enum.GetValues(typeof(WigoActivityType));
		public static readonly WigoActivityTypeConverter Instance = new WigoActivityTypeConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			if (!(value is WigoActivityType))
				return null;
			switch ((WigoActivityType)value)
			{
				case WigoActivityType.Fiction: return ConvertersRes.WigoActivityType_Fiction;
				case WigoActivityType.Geocache: return ConvertersRes.WigoActivityType_Geocache;
				case WigoActivityType.Puzzle: return ConvertersRes.WigoActivityType_Puzzle;
				// TourGuide is shown with the resource named Guide.
				case WigoActivityType.TourGuide: return ConvertersRes.WigoActivityType_Guide;
			}
			// Reached only for an undefined numeric value of the enum, which shows as its number
			// instead of a label.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
