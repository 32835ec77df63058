/*
 * Maps each list kind to its localized caption from the converter resources, and falls back to the
 * enum's own text for a kind with no case. Items exposes every list kind. Instance is one shared
 * converter, which works because the class keeps no per-call state.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LorroRex.Urwigo.Controls;
using LorroRex.Urwigo.Localization;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(ListType), typeof(string))]
    public class ListTypeConverter : IValueConverter
    {
        /// <summary>
        /// Enum.GetValues returns the values sorted by their underlying numbers, so this order
        /// follows the enum's numbering, not the switch.
        /// </summary>
        public static readonly ListType[] Items = (ListType[])Enum.GetValues(typeof(ListType));
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            // A non-null value that isn't a ListType makes this unboxing cast throw.
            switch ((ListType)value)
            {
                case ListType.Media:
                    return ConvertersRes.ListMedia;
                case ListType.Zones:
                    return ConvertersRes.ListZones;
                case ListType.Items:
                    return ConvertersRes.ListItems;
                case ListType.Characters:
                    return ConvertersRes.ListCharacters;
                case ListType.Tasks:
                    return ConvertersRes.ListTasks;
                case ListType.Timers:
                    return ConvertersRes.ListTimers;
                case ListType.Variables:
                    return ConvertersRes.ListVariables;
                case ListType.Inputs:
                    return ConvertersRes.ListInputs;
                default:
                    // This is reached for a value with no case, such as an integer cast to the
                    // enum, and ToString then gives its name or its bare number.
                    return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        public static readonly ListTypeConverter Instance = new ListTypeConverter();
    }
}
