/*
 * Hides an element when the text of the bound value equals the text of the converter parameter,
 * and shows it otherwise, so an enum value can be compared with its name written in XAML.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// Class ReverseEnumToCollapsedConverter
    /// </summary>
    public class ReverseEnumToCollapsedConverter : ValueConverter<ReverseEnumToCollapsedConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing value or parameter also hides the element.
            if (value == null || parameter == null)
            {
                return Visibility.Collapsed;
            }
            return value.ToString().Equals(parameter.ToString()) ? Visibility.Collapsed : Visibility.Visible;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
