/*
 * Gives each WigoZoneDistance choice a localized label from ConvertersRes for display. The choices
 * are an explicit value, not in range, distant, proximity and inside. Items lists all of them in
 * underlying-value order, and Instance is a shared converter.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(WigoZoneDistance), typeof(string))]
	public class WigoZoneDistanceConverter : IValueConverter
	{
		public static readonly WigoZoneDistance[] Items = (WigoZoneDistance[])Enum.GetValues(typeof(WigoZoneDistance));
		public static readonly WigoZoneDistanceConverter Instance = new WigoZoneDistanceConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// A value that is not the enum, null included, becomes null.
			if (!(value is WigoZoneDistance))
				return null;
			switch ((WigoZoneDistance)value)
			{
				case WigoZoneDistance.Value: return ConvertersRes.WigoZoneDistance_Value;
				case WigoZoneDistance.NotInRange: return ConvertersRes.WigoZoneDistance_NotInRange;
				case WigoZoneDistance.Distant: return ConvertersRes.WigoZoneDistance_Distant;
				case WigoZoneDistance.Proximity: return ConvertersRes.WigoZoneDistance_Proximity;
				case WigoZoneDistance.Inside: return ConvertersRes.WigoZoneDistance_Inside;
			}
			// Only a number cast to the enum outside the five named cases reaches here and shows
			// as that number.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
