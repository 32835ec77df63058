/*
 * Converts a WigoTimeValue into its localized display name for one-way WPF bindings, and exposes
 * all enum values as Items.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo;
using System.Globalization;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Converters
{
	#region WigoTimeValueConverter

	[ValueConversion( typeof( WigoTimeValue ), typeof( string ) )]
	public class WigoTimeValueConverter : IValueConverter
	{
		/// <summary>
		/// Shared instance; the converter holds no state, so one instance can serve all bindings.
		/// </summary>
		public static readonly WigoTimeValueConverter Instance = new WigoTimeValueConverter();

		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// Any input that is not a WigoTimeValue, including null, yields null.
			if( !( value is WigoTimeValue ) ) return null;

			switch( (WigoTimeValue)value )
			{
				// Each case returns the resource string for its unit; for example,
				// WigoTimeValue.MinuteInDay returns ConvertersRes.WigoTimeValue_MinuteInDay.
				case WigoTimeValue.Day: return ConvertersRes.WigoTimeValue_Day;
				case WigoTimeValue.DayInWeek: return ConvertersRes.WigoTimeValue_DayInWeek;
				case WigoTimeValue.DayInYear: return ConvertersRes.WigoTimeValue_DayInYear;
				case WigoTimeValue.Month: return ConvertersRes.WigoTimeValue_Month;
				case WigoTimeValue.Year: return ConvertersRes.WigoTimeValue_Year;
				case WigoTimeValue.Hour: return ConvertersRes.WigoTimeValue_Hour;
				case WigoTimeValue.HourInWeek: return ConvertersRes.WigoTimeValue_HourInWeek;
				case WigoTimeValue.HourInMonth: return ConvertersRes.WigoTimeValue_HourInMonth;
				case WigoTimeValue.HourInYear: return ConvertersRes.WigoTimeValue_HourInYear;
				case WigoTimeValue.Minute: return ConvertersRes.WigoTimeValue_Minute;
				case WigoTimeValue.MinuteInDay: return ConvertersRes.WigoTimeValue_MinuteInDay;
				case WigoTimeValue.MinuteInWeek: return ConvertersRes.WigoTimeValue_MinuteInWeek;
				case WigoTimeValue.MinuteInMonth: return ConvertersRes.WigoTimeValue_MinuteInMonth;
				case WigoTimeValue.MinuteInYear: return ConvertersRes.WigoTimeValue_MinuteInYear;
				case WigoTimeValue.Second: return ConvertersRes.WigoTimeValue_Second;
				case WigoTimeValue.SecondInHour: return ConvertersRes.WigoTimeValue_SecondInHour;
				case WigoTimeValue.SecondInDay: return ConvertersRes.WigoTimeValue_SecondInDay;
				case WigoTimeValue.SecondInWeek: return ConvertersRes.WigoTimeValue_SecondInWeek;
				case WigoTimeValue.SecondInMonth: return ConvertersRes.WigoTimeValue_SecondInMonth;
				case WigoTimeValue.SecondInYear: return ConvertersRes.WigoTimeValue_SecondInYear;
			}

			// A value with no case here, such as a number cast to the enum, falls back to its enum
			// name or its number as text.
			return value.ToString();
		}

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// Display names cannot be mapped back, so the converter works only one way.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Enum.GetValues returns the values sorted by their underlying numbers, not by declaration
		/// order.
		/// </summary>
		public static readonly WigoTimeValue[] Items = (WigoTimeValue[])Enum.GetValues( typeof( WigoTimeValue ) );
	}
	#endregion
}
