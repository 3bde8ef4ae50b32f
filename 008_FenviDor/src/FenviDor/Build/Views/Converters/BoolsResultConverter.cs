/*
 * Multi-binding converter that returns true only when every bound value is set and true; any null
 * or unset input returns false.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace FenviDor.Build.Views.Converters
{
    public class BoolsResultConverter : ValueConverter<BoolsResultConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(t => t == null) || values.Any(t => t == DependencyProperty.UnsetValue))
                return false;
            // The fold starts from true, so an empty values array also yields true.
            return values.Aggregate(true, (current, value) => current & (bool) value);
        }
    }
}
