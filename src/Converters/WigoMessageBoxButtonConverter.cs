/*
 * Labels each WigoMessageBoxButton with localized text from ConvertersRes, one way only. Items
 * holds every declared value, in underlying-value order, and Instance is one shared converter. Any
 * value of another type, or null, yields null.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(WigoMessageBoxButton), typeof(string))]
	public class WigoMessageBoxButtonConverter : IValueConverter
	{
		public static readonly WigoMessageBoxButton[] Items = (WigoMessageBoxButton[])Enum.GetValues(typeof(WigoMessageBoxButton));
		public static readonly WigoMessageBoxButtonConverter Instance = new WigoMessageBoxButtonConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			if (!(value is WigoMessageBoxButton))
				return null;
			switch ((WigoMessageBoxButton)value)
			{
				case WigoMessageBoxButton.Button1: return ConvertersRes.WigoMessageBoxButton_Button1;
				case WigoMessageBoxButton.Button2: return ConvertersRes.WigoMessageBoxButton_Button2;
				case WigoMessageBoxButton.Cancel: return ConvertersRes.WigoMessageBoxButton_Cancel;
			}
			// A number cast to the enum that matches none of Button1, Button2 or Cancel shows as
			// its numeric text.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
