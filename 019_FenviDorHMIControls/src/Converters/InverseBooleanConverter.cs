using System;
using System.Globalization;
using System.Windows.Data;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// Turns a flag into its opposite both ways, so a radio button can show the false side of a bool.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }
    }
}
