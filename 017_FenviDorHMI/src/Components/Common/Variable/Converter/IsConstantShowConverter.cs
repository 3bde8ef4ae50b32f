/*
 * WPF one-way converter that collapses an element when the bound value is true and shows it when
 * the value is false or null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Hmi.Components.Common.Variable.Converter
{
    public class IsConstantShowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) { return Visibility.Visible; }
            // Convert.ToBoolean accepts booleans, numbers and "True"/"False" text; other text
            // throws.
            return System.Convert.ToBoolean(value) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
