/*
 * Maps a media kind to its caption from the localized resources for Audio, Image and Text. Input
 * that isn't a WigoMediaType gives null, and an unlisted kind falls back to its enum name.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LorroRex.Urwigo.Localization;
using LorroRex.Urwigo.Wherigo;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(WigoMediaType), typeof(string))]
    public class WigoMediaTypeConverter : IValueConverter
    {
        /// <summary>
        /// Every media kind, ordered by underlying value.
        /// </summary>
        public static readonly WigoMediaType[] Items = (WigoMediaType[])Enum.GetValues(typeof(WigoMediaType));
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test comes before the cast, so a null binding value returns null rather
            // than throwing.
            if (!(value is WigoMediaType))
                return null;
            switch ((WigoMediaType)value)
            {
                case WigoMediaType.Audio:
                    return ConvertersRes.WigoMediaType_Audio;
                case WigoMediaType.Image:
                    return ConvertersRes.WigoMediaType_Image;
                case WigoMediaType.Text:
                    return ConvertersRes.WigoInputType_Text;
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
        /// The converter is stateless, so one shared instance serves every binding.
        /// </summary>
        public static readonly WigoMediaTypeConverter Instance = new WigoMediaTypeConverter();
    }
}
