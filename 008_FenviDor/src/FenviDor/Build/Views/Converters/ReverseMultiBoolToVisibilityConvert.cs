/*
 * Shows an element only when both of the first two bound booleans are false; any true, null or
 * unset input collapses it.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Linq;
using System.Windows;
using System.Globalization;

namespace FenviDor.Build.Views.Converters
{
    public class ReverseMultiBoolToVisibilityConvert : ValueConverter<ReverseMultiBoolToVisibilityConvert>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(t => t == null))
            {
                return Visibility.Collapsed;
            }
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return Visibility.Collapsed;
            }
            // Only the first two values are read, and each must be a boxed bool or the cast
            // throws.
            bool param = (bool)values[0];
            bool flag = (bool)values[1];
            if (param != false)
            {
                return Visibility.Collapsed;
            }
            if (flag != false)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }
    }
}
