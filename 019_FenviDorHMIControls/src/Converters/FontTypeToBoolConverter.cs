using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Font;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// Checks the toggle whose parameter names the bound font type (FontType member name); checking
    /// it writes that member back, unchecking writes nothing.
    /// </summary>
    public class FontTypeToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is FontType && string.Equals(value.ToString(), parameter as string, StringComparison.Ordinal);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Enum.Parse(typeof(FontType), (string)parameter) : DependencyProperty.UnsetValue;
        }
    }
}
