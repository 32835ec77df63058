/*
 * Turns a CompareExpressionOperator into display text in two styles.
 * CompareExpressionOperatorConverter gives a one-character symbol such as "≥", and
 * CompareExpressionOperatorLongConverter gives a localized phrase from ConvertersRes. Each class
 * has its own Items array listing every enum value and a shared Instance.
 */
using System;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Converters
{
	[ValueConversion(typeof(CompareExpressionOperator), typeof(string))]
	public class CompareExpressionOperatorConverter : IValueConverter
	{
		/// <summary>
		/// Built once from Enum.GetValues, so it holds every declared operator, sorted by
		/// underlying value.
		/// </summary>
		public static readonly CompareExpressionOperator[] Items = (CompareExpressionOperator[])Enum.GetValues(typeof(CompareExpressionOperator));
		public static readonly CompareExpressionOperatorConverter Instance = new CompareExpressionOperatorConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			// Any value that is not this enum, null included, yields null instead of throwing.
			if (!(value is CompareExpressionOperator))
				return null;
			switch ((CompareExpressionOperator)value)
			{
				case CompareExpressionOperator.Equal: return "=";
				case CompareExpressionOperator.Greater: return ">";
				case CompareExpressionOperator.Less: return "<";
				case CompareExpressionOperator.LessEqual: return "≤";
				case CompareExpressionOperator.GreaterEqual: return "≥";
				case CompareExpressionOperator.NotEqual: return "≠";
			}
			// Reached only for a value outside the six named cases, such as an integer cast to the
			// enum, which then shows as its number.
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	[ValueConversion(typeof(CompareExpressionOperator), typeof(string))]
	public class CompareExpressionOperatorLongConverter : IValueConverter
	{
		public static readonly CompareExpressionOperator[] Items = (CompareExpressionOperator[])Enum.GetValues(typeof(CompareExpressionOperator));
		public static readonly CompareExpressionOperatorLongConverter Instance = new CompareExpressionOperatorLongConverter();

		public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
		{
			if (!(value is CompareExpressionOperator))
				return null;
			switch ((CompareExpressionOperator)value)
			{
				// Same cases as the symbol converter, but the text comes from ConvertersRes, and
				// the culture argument is not used.
				case CompareExpressionOperator.Equal: return ConvertersRes.CompareExpressionOperator_Equals;
				case CompareExpressionOperator.Greater: return ConvertersRes.CompareExpressionOperator_GreaterThan;
				case CompareExpressionOperator.Less: return ConvertersRes.CompareExpressionOperator_LessThan;
				case CompareExpressionOperator.LessEqual: return ConvertersRes.CompareExpressionOperator_LessEqual;
				case CompareExpressionOperator.GreaterEqual: return ConvertersRes.CompareExpressionOperator_GreaterEqual;
				case CompareExpressionOperator.NotEqual: return ConvertersRes.CompareExpressionOperator_NotEqual;
			}
			return value.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
