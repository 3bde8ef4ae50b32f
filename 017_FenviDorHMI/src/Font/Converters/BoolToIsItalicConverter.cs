/*
 * Maps a bool to the Italic or Normal font style and back; only Italic converts back to true.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Hmi.Font.Converters
{
    public class BoolToIsItalicConverter : ValueConverter<BoolToIsItalicConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing requires a bool, so null or any other type throws.
            return (bool)value ? FontStyles.Italic : FontStyles.Normal;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (FontStyle)value == FontStyles.Italic;
        }
    }
}
