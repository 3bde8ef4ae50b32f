/*
 * One-way multi-binding converter that shows an element only when another control is collapsed and
 * two boolean flags are both true.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Hmi.SearchAndReplace.Address.Converters
{
    public class ByOffsetVisibilityMutiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values must arrive in this order and with these types, or the casts throw.
            var controlVisibility = (Visibility)values[0];
            var localSearchOptions = (bool)values[1];
            var searchingByDeviceAddress = (bool)values[2];

            // Example: (Collapsed, true, true) gives Visible, and (Visible, true, true) gives
            // Collapsed.
            if (controlVisibility == Visibility.Collapsed && localSearchOptions && searchingByDeviceAddress) return Visibility.Visible;
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
