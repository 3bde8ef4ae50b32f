/*
 * A WPF value converter between FontAlignment and System.Windows.TextAlignment. Both directions
 * hand the work to the FontAlignmentExtension helpers, and both unbox the input directly, so a
 * null or wrongly typed value throws.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Font;

namespace FenviDor.Models.HMI.Converters
{
    public class FontAlignmentToTextAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((FontAlignment)value).ToTextAlignment();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return FontAlignmentExtension.FromTextAlignment((System.Windows.TextAlignment)value);
        }
    }
}
