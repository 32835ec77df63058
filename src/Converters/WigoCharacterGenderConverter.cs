/*
 * Gives each WigoCharacterGender a localized label from ConvertersRes, for display only. Items
 * holds all declared values, in underlying-value order, and Instance is one shared converter.
 * Anything not of the enum becomes null.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(WigoCharacterGender), typeof(string))]
	public class WigoCharacterGenderConverter : IValueConverter
	{
		public static readonly WigoCharacterGender[] Items = (WigoCharacterGender[])Enum.GetValues(typeof(WigoCharacterGender));
		public static readonly WigoCharacterGenderConverter Instance = new WigoCharacterGenderConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			if (!(value is WigoCharacterGender))
				return null;
			switch ((WigoCharacterGender)value)
			{
				case WigoCharacterGender.Male: return ConvertersRes.WigoCharacterGender_Male;
				case WigoCharacterGender.Female: return ConvertersRes.WigoCharacterGender_Female;
				case WigoCharacterGender.It: return ConvertersRes.WigoCharacterGender_It;
			}
			// A number cast to the enum that matches none of the three cases is shown as that
			// number.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
