/*
 * Gives each WigoTimerType, countdown or interval, a localized label from ConvertersRes for
 * display. Items lists both declared values in underlying-value order, and Instance is a shared
 * converter object.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(WigoTimerType), typeof(string))]
	public class WigoTimerTypeConverter : IValueConverter
	{
		public static readonly WigoTimerType[] Items = (WigoTimerType[])Enum.GetValues(typeof(WigoTimerType));
		public static readonly WigoTimerTypeConverter Instance = new WigoTimerTypeConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			if (!(value is WigoTimerType))
				return null;
			switch ((WigoTimerType)value)
			{
				case WigoTimerType.Countdown: return ConvertersRes.WigoTimerType_Countdown;
				case WigoTimerType.Interval: return ConvertersRes.WigoTimerType_Interval;
			}
			// Any other numeric value cast to the enum shows as its number instead of a label.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
