/*
 * Shows only the file-name part of a path string, so "C:\maps\start.gwz" gives "start.gwz"; null
 * stays null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class PathFilenameConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-null value that isn't a string makes this cast throw.
            return value == null ? null : Path.GetFileName((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        public static readonly PathFilenameConverter Instance = new PathFilenameConverter();
    }
}
