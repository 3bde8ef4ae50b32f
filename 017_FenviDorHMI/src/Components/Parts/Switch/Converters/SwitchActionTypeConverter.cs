/*
 * Turns a SwitchActionType into its display text for WPF bindings by looking up the key in
 * SwitchActionTypeCollection; conversion back is not supported.
 */
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Hmi.Components.Parts.Switch.Converters
{
    public class SwitchActionTypeConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unresolved binding shows an empty string instead of attempting the cast below.
            if (value == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            SwitchActionTypeCollection collection = SwitchActionTypeCollection.Fetch();
            // The bound value must be a boxed SwitchActionType.
            SwitchActionType action = (SwitchActionType) value;
            // The first entry whose key equals the action supplies the text.
            return collection.FirstOrDefault(p => p.Key == action).Value;
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
