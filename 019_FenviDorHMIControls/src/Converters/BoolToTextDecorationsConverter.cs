using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// A font's flag as the preview text's underline: set gives TextDecorations.Underline, unset null.
    /// </summary>
    public class BoolToTextDecorationsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? TextDecorations.Underline : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
