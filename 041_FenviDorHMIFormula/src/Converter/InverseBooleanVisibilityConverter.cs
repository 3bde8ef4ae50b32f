/*
 * Maps a bool or nullable bool to a WPF Visibility with the sense reversed: true collapses the
 * element, while false, null or any other input leaves it visible.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Globalization;
using System.Windows;

namespace FenviDor.HMI.Formula.Converter
{
    [Localizability(LocalizationCategory.NeverLocalize)]
    public sealed class InverseBooleanVisibilityConverter : ValueConverter<InverseBooleanVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool flag = false;
            if (value is bool)
            {
                flag = (bool)value;
            }
            else if (value is bool?)
            {
                bool? nullable = (bool?)value;
                flag = nullable.HasValue && nullable.Value;
            }
            return flag ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Used as a markup extension, it hands back the shared Instance rather than building a new
        /// converter.
        /// </summary>
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return InverseBooleanVisibilityConverter.Instance;
        }
    }
}
