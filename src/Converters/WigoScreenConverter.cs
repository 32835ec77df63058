/*
 * Two display converters for the screen enum. WigoScreenConverter reads short captions from the
 * localized resources. WigoLongScreenConverter returns fixed Czech captions with the English
 * screen name in parentheses, and these stay the same whatever the UI language. Both return null
 * for input that isn't a WigoScreen, fall back to the enum text for unlisted values, and expose
 * every screen in Items plus a shared stateless Instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(WigoScreen), typeof(string))]
    public class WigoScreenConverter : IValueConverter
    {
        public static readonly WigoScreen[] Items = (WigoScreen[])Enum.GetValues(typeof(WigoScreen));
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast to a nullable gives null for null or for any other type, so the unboxing
            // in the switch below only runs on a real WigoScreen.
            var type = value as WigoScreen?;
            if (type == null)
                return null;
            switch ((WigoScreen)value)
            {
                case WigoScreen.Main:
                    return ConvertersRes.WigoScreen_Main;
                case WigoScreen.Inventory:
                    return ConvertersRes.WigoScreen_Inventory;
                case WigoScreen.Item:
                    return ConvertersRes.WigoScreen_Item;
                case WigoScreen.Task:
                    return ConvertersRes.WigoScreen_Task;
                case WigoScreen.Location:
                    return ConvertersRes.WigoScreen_Location;
                default:
                    // A number cast to WigoScreen with no matching case prints as that number.
                    return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        public static readonly WigoScreenConverter Instance = new WigoScreenConverter();
    }
    
    [ValueConversion(typeof(WigoScreen), typeof(string))]
    public class WigoLongScreenConverter : IValueConverter
    {
        /// <summary>
        /// The same list as WigoScreenConverter.Items, sorted by underlying value.
        /// </summary>
        public static readonly WigoScreen[] Items = (WigoScreen[])Enum.GetValues(typeof(WigoScreen));
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = value as WigoScreen?;
            if (type == null)
                return null;
            switch ((WigoScreen)value)
            {
                case WigoScreen.Main:
                    // These captions are literal text, not resources, so any change to them must
                    // be made here.
                    return "Hlavní obrazovka (Main Screen)";
                case WigoScreen.Inventory:
                    return "Inventář (Inventory)";
                case WigoScreen.Item:
                    return "Položka (Item)";
                case WigoScreen.Task:
                    return "Úloha (Task)";
                case WigoScreen.Location:
                    return "Lokace (Location)";
                default:
                    return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        public static readonly WigoLongScreenConverter Instance = new WigoLongScreenConverter();
    }    
}
