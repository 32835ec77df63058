/*
 * Gives the localized caption for each WigoTaskCorrectness state: Correct, NotCorrect or None.
 * Input that isn't a WigoTaskCorrectness yields null, and an unlisted value falls back to its enum
 * text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(WigoTaskCorrectness), typeof(string))]
    public class WigoTaskCorrectnessConverter : IValueConverter
    {
        /// <summary>
        /// Every state, ordered by underlying value rather than by the switch.
        /// </summary>
        public static readonly WigoTaskCorrectness[] Items = (WigoTaskCorrectness[])Enum.GetValues(typeof(WigoTaskCorrectness));
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The type test runs before the cast, so a null binding value gives null rather than
            // an exception.
            if (!(value is WigoTaskCorrectness))
                return null;
            switch ((WigoTaskCorrectness)value)
            {
                case WigoTaskCorrectness.Correct:
                    return ConvertersRes.WigoTaskCorrectness_Correct;
                case WigoTaskCorrectness.NotCorrect:
                    return ConvertersRes.WigoTaskCorrectness_NotCorrect;
                case WigoTaskCorrectness.None:
                    return ConvertersRes.WigoTaskCorrectness_None;
                default:
                    // An undefined numeric value prints as its number.
                    return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        /// <summary>
        /// One shared instance is enough because the converter keeps no state.
        /// </summary>
        public static readonly WigoTaskCorrectnessConverter Instance = new WigoTaskCorrectnessConverter();
    }
}
