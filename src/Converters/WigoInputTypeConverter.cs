/*
 * Maps a WigoInputType (text, number, multiple choice or true/false) to a localized label from
 * ConvertersRes for display. Items lists every declared value in underlying-value order, and
 * Instance is a shared converter.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(WigoInputType), typeof(string))]
	public class WigoInputTypeConverter : IValueConverter
	{
		public static readonly WigoInputType[] Items = (WigoInputType[])Enum.GetValues(typeof(WigoInputType));
		public static readonly WigoInputTypeConverter Instance = new WigoInputTypeConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			if (!(value is WigoInputType))
				return null;
			switch ((WigoInputType)value)
			{
				case WigoInputType.Text: return ConvertersRes.WigoInputType_Text;
				case WigoInputType.Number: return ConvertersRes.WigoInputType_Number;
				// MultipleChoice is shown with the resource named Choice.
				case WigoInputType.MultipleChoice: return ConvertersRes.WigoInputType_Choice;
				case WigoInputType.TrueFalse: return ConvertersRes.WigoInputType_TrueFalse;
			}
			// Only an undefined numeric value of the enum reaches here and shows as its number.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
