/*
 * Binds a toggle to a TextUsingType. The toggle is checked when the bound mode equals the mode
 * given as ConverterParameter, and checking it writes that mode back to the source.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.Hmi.Components.Parts.Tag.Converters
{
    public class TagUsingTypeConverter : ValueConverter<TagUsingTypeConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var mode = (TextUsingType)parameter;
            if (value == null)
            {
                // A null source gives UnsetValue, so the target falls back to its default instead
                // of showing false.
                return DependencyProperty.UnsetValue;
            }
            return ((TextUsingType)value).Equals(mode);
        }
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TextUsingType mode = (TextUsingType)parameter;
            // Any value other than true, unchecked included, leaves the source as it is.
            if (!true.Equals(value))
            {
                return Binding.DoNothing;
            }
            return mode;
        }
    }
}
