/*
 * Renders a WigoCommandTargets value, which picks whether a command targets a list, all objects or
 * none, as a localized label from ConvertersRes. Items lists every value and Instance is a shared
 * converter.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(WigoCommandTargets), typeof(string))]
	public class WigoCommandTargetsConverter : IValueConverter
	{
		public static readonly WigoCommandTargets[] Items = (WigoCommandTargets[])Enum.GetValues(typeof(WigoCommandTargets));
		public static readonly WigoCommandTargetsConverter Instance = new WigoCommandTargetsConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			if (!(value is WigoCommandTargets))
				return null;
			switch ((WigoCommandTargets)value)
			{
				case WigoCommandTargets.List: return ConvertersRes.WigoCommandTargets_List;
				case WigoCommandTargets.AllObjects: return ConvertersRes.WigoCommandTargets_AllObjects;
				case WigoCommandTargets.None: return ConvertersRes.WigoCommandTargets_None;
			}
			// An undefined numeric value falls through here and shows as its number.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
