/*
 * Collects what an object exposes into one list. It first adds the object's commands collection
 * when the object has one and isn't the current object. It then adds the editable properties that
 * carry the code-property attribute.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Wpf.Controls;

namespace LorroRex.Urwigo.Converters
{
    [ValueConversion(typeof(object), typeof(object))]
    public class ObjectInfoConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var collection = new ArrayList();

            if (value is IWigoCommandable && !(value is IWigoCurrentObject))
                collection.Add(((IWigoCommandable)value).Commands);
            
            // For a WigoFunction the property step is skipped, so the list holds at most its
            // commands.
            if (!(value is WigoFunction))
            {
                // The loop sits inside the using, so the scope from BlockPropertiesFilter stays
                // open while the lazy Where filter runs and its results are read.
                using (WigoCurrentObject.BlockPropertiesFilter())
                    foreach (var ei in EditablePropertyInfoProvider.GetData(null, value).
                        Where(x => x.Property.Attributes.Cast<Attribute>().Any(y => y is WigoCodePropertyAttribute)))
                        collection.Add(ei);
            }

            return collection;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        public static readonly ObjectInfoConverter Instance = new ObjectInfoConverter();
    }
}
