/*
 * Makes an element visible when at least one of its bound booleans is true. An unresolved binding
 * or an empty value list leaves it collapsed.
 */
using System;
using System.Linq;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Hmi.Components.Converters
{
    public class MultiBooleanToVisibilityConverter : ValueConverter<MultiBooleanToVisibilityConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Any(t => t == System.Windows.DependencyProperty.UnsetValue))
            {
                return Visibility.Collapsed;
            }

            return values.Any(t => (bool)t) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
