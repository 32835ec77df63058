/*
 * Passes a double through to a numeric binding and replaces anything else, null included, with
 * zero; values coming back are returned unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(object), typeof(string))]
    public class ValueExpressionDoubleConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The fallback is a boxed int 0, not a double 0.0.
            return value is double
                ? (double)value
                : (object)0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
        #endregion
        public static readonly ValueExpressionDoubleConverter Instance = new ValueExpressionDoubleConverter();
    }
}
