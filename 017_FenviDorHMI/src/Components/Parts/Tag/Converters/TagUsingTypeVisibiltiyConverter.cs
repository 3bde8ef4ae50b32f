/*
 * Returns Hidden when the bound TextUsingType equals the parameter and Visible for any other mode.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.Hmi.Components.Parts.Tag.Converters
{
    public class TagUsingTypeVisibiltiyConverter : ValueConverter<TagUsingTypeVisibiltiyConverter>
    {
        public override object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            var mode = (TextUsingType)value;
            var inputMode = (TextUsingType)parameter;
            // Both the value and the parameter must unbox as TextUsingType.
            return mode == inputMode ? Visibility.Hidden : Visibility.Visible;
        }
    }
}
