/*
 * Turns an arithmetic operation kind into its full localized name from the converter resources,
 * the wordy counterpart of NumericOpTypeConverter for the same enum. Input that isn't a
 * NumericOpType gives null, and a value with no case falls back to its enum text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(NumericOpType), typeof(string))]
    public class NumericOpTypeLongConverter : IValueConverter
    {
        /// <summary>
        /// Every NumericOpType, ordered by underlying value rather than by the order of the switch.
        /// </summary>
        public static readonly NumericOpType[] Items = (NumericOpType[])Enum.GetValues(typeof(NumericOpType));
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test runs before the cast, so a null binding value returns null rather than
            // throwing.
            if (!(value is NumericOpType))
                return null;
            switch ((NumericOpType)value)
            {
                case NumericOpType.Add:
                    return ConvertersRes.NumericOpTypeAdd;
                case NumericOpType.Subtract:
                    return ConvertersRes.NumericOpTypeSubtract;
                case NumericOpType.Divide:
                    return ConvertersRes.NumericOpTypeDivide;
                case NumericOpType.Multiply:
                    return ConvertersRes.NumericOpTypeMultiply;
                case NumericOpType.Modulo:
                    return ConvertersRes.NumericOpTypeModulo;
                case NumericOpType.Exponentiate:
                    return ConvertersRes.NumericOpTypeExponentiate;
                default:
                    return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        /// <summary>
        /// The converter holds no state between calls, so one shared instance is enough.
        /// </summary>
        public static readonly NumericOpTypeLongConverter Instance = new NumericOpTypeLongConverter();
    }
}
