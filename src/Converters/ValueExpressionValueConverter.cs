/*
 * Renders a value expression for display. Nil and boolean values become captions from the
 * localized resources wrapped in a TextBlock, and every other value is handed back as is for the
 * binding to show.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Data;
using LorroRex.Urwigo.Controls;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(object), typeof(string))]
    public class ValueExpressionValueConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each call builds a fresh TextBlock because a WPF element can have only one parent,
            // so a shared one could not appear in several places.
            if (value == null)
                return new TextBlock(new Run(ConvertersRes.ValueExpressionValue_Nil));
            if (value is bool)
            {
                if ((bool)value)
                    return new TextBlock(new Run(ConvertersRes.ValueExpressionValue_True));
                else
                    return new TextBlock(new Run(ConvertersRes.ValueExpressionValue_False));
            }
            // Numbers, strings and other objects pass through untouched.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        public static readonly ValueExpressionValueConverter Instance = new ValueExpressionValueConverter();
    }
}
