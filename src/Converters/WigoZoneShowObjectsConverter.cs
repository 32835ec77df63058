/*
 * Gives the localized caption for each WigoZoneShowObjects value: Always, Never, OnEnter and
 * OnProximity. Input that isn't a WigoZoneShowObjects yields null, and a value with no case falls
 * back to its enum text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(WigoZoneShowObjects), typeof(string))]
    public class WigoZoneShowObjectsConverter : IValueConverter
    {
        /// <summary>
        /// Every value of the enum, ordered by underlying number as Enum.GetValues returns them.
        /// </summary>
        public static readonly WigoZoneShowObjects[] Items = (WigoZoneShowObjects[])Enum.GetValues(typeof(WigoZoneShowObjects));
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The type test runs before the cast, so null or a foreign type returns null instead
            // of throwing.
            if (!(value is WigoZoneShowObjects))
                return null;
            switch ((WigoZoneShowObjects)value)
            {
                case WigoZoneShowObjects.Always:
                    return ConvertersRes.WigoZoneShowObjects_Always;
                case WigoZoneShowObjects.Never:
                    return ConvertersRes.WigoZoneShowObjects_Never;
                case WigoZoneShowObjects.OnEnter:
                    return ConvertersRes.WigoZoneShowObjects_OnEnter;
                case WigoZoneShowObjects.OnProximity:
                    return ConvertersRes.WigoZoneShowObjects_OnProximity;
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
        /// The converter keeps no state, so one shared instance serves every binding.
        /// </summary>
        public static readonly WigoZoneShowObjectsConverter Instance = new WigoZoneShowObjectsConverter();
    }
}
