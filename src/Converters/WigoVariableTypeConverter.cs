/*
 * Turns a WigoVariableType (flag, number or string) into a localized label from ConvertersRes for
 * display, one way only. Items holds every declared value, and Instance is one shared converter.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(WigoVariableType), typeof(string))]
	public class WigoVariableTypeConverter : IValueConverter
	{
		public static readonly WigoVariableType[] Items = (WigoVariableType[])Enum.GetValues(typeof(WigoVariableType));
		public static readonly WigoVariableTypeConverter Instance = new WigoVariableTypeConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// Null or a value of another type converts to null.
			if (!(value is WigoVariableType))
				return null;
			switch ((WigoVariableType)value)
			{
				case WigoVariableType.Flag: return ConvertersRes.WigoVariableType_Flag;
				case WigoVariableType.Number: return ConvertersRes.WigoVariableType_Number;
				case WigoVariableType.String: return ConvertersRes.WigoVariableType_String;
			}
			// Undefined numeric values fall through and show as their number.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
