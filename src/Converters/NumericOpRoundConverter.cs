/*
 * Gives each NumericOpRound rounding choice a localized label from ConvertersRes for display, one
 * way only. Items lists every declared value in underlying-value order, and Instance is a reusable
 * converter.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(NumericOpRound), typeof(string))]
	public class NumericOpRoundConverter : IValueConverter
	{
		public static readonly NumericOpRound[] Items = (NumericOpRound[])Enum.GetValues(typeof(NumericOpRound));
		public static readonly NumericOpRoundConverter Instance = new NumericOpRoundConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// Null or a value of another type converts to null, so the target shows nothing.
			if (!(value is NumericOpRound))
				return null;
			switch ((NumericOpRound)value)
			{
				case NumericOpRound.None: return ConvertersRes.NumericOpRound_None;
				case NumericOpRound.Down: return ConvertersRes.NumericOpRound_Down;
				case NumericOpRound.Up: return ConvertersRes.NumericOpRound_Up;
				case NumericOpRound.Round: return ConvertersRes.NumericOpRound_Round;
			}
			// Undefined numeric values of the enum show as their number.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
