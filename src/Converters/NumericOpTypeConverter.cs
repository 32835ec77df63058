/*
 * Turns an arithmetic operation kind into its one-character operator symbol for display, so
 * Exponentiate becomes "^" and Modulo becomes "%". The symbols are fixed literals, so they stay
 * the same whatever the UI language.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(NumericOpType), typeof(string))]
    public class NumericOpTypeConverter : IValueConverter
    {
        /// <summary>
        /// Every NumericOpType, ordered by underlying value as Enum.GetValues returns them.
        /// </summary>
        public static readonly NumericOpType[] Items = (NumericOpType[])Enum.GetValues(typeof(NumericOpType));
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any other type returns null here instead of failing in the cast below.
            if (!(value is NumericOpType))
                return null;
            switch ((NumericOpType)value)
            {
                case NumericOpType.Add:
                    return "+";
                case NumericOpType.Subtract:
                    return "-";
                case NumericOpType.Divide:
                    return "/";
                case NumericOpType.Multiply:
                    return "*";
                case NumericOpType.Modulo:
                    return "%";
                case NumericOpType.Exponentiate:
                    return "^";
                default:
                    // An undefined numeric value falls through to here and prints as its number.
                    return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        /// <summary>
        /// The converter holds no state, so one shared instance can serve every binding.
        /// </summary>
        public static readonly NumericOpTypeConverter Instance = new NumericOpTypeConverter();
    }
}
