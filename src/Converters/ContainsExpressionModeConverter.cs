/*
 * Maps a ContainsExpressionMode to its localized label from ConvertersRes, for display only. Items
 * holds every enum value and Instance is a shared converter. Input that is not the enum becomes
 * null.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(ContainsExpressionMode), typeof(string))]
	public class ContainsExpressionModeConverter : IValueConverter
	{
		public static readonly ContainsExpressionMode[] Items = (ContainsExpressionMode[])Enum.GetValues(typeof(ContainsExpressionMode));
		public static readonly ContainsExpressionModeConverter Instance = new ContainsExpressionModeConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			if (!(value is ContainsExpressionMode))
				return null;
			switch ((ContainsExpressionMode)value)
			{
				case ContainsExpressionMode.Contains: return ConvertersRes.ContainsExpressionMode_Contains;
				case ContainsExpressionMode.NotContains: return ConvertersRes.ContainsExpressionMode_NotContains;
			}
			// A number cast to the enum that matches neither case falls through here and shows as
			// its numeric text.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
