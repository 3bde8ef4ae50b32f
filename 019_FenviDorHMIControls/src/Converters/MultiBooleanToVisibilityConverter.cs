/*
 * Shows an element only when every bound value is true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.HMI.Controls.Converters
{
    public class MultiBooleanToVisibilityConverter : ValueConverter<MultiBooleanToVisibilityConverter>
    {
        public override object MultiConvert(object[] values, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // If any binding has not produced a value yet, the element stays Collapsed.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return Visibility.Collapsed;
            }
            // Every value must be a boxed bool, or the cast throws. An empty array gives Visible,
            // because All is true when there are no items.
            return values.All(t => (bool) t) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
