/*
 * Shows an element when a boolean binding value equals the expected value taken from the converter
 * parameter, and hides it otherwise; converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace FenviDor.GraphicsDesigner.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null parameter means the expected value is true; text that does not parse as a
            // boolean leaves par false, so "False" or "abc" shows the element only when value is
            // false.
            bool par = false;
            if (parameter != null)
            {
                bool.TryParse(parameter.ToString(), out par);
            }
            else
            {
                par = true;
            }
            if ((bool)value == par)
            {
                return Visibility.Visible;
            }
            // Hidden keeps the element's layout space, unlike Collapsed.
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
