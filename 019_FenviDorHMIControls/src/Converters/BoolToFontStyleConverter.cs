using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// A font's flag as the preview text's italic style: set gives FontStyles.Italic, unset FontStyles.Normal.
    /// </summary>
    public class BoolToFontStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? FontStyles.Italic : FontStyles.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
