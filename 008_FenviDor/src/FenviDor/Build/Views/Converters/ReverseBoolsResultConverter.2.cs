/*
 * Multi-binding converter that gives true only when every bound boolean is false, acting as a NOR
 * over its inputs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Build.Views.Converters
{
    public class ReverseBoolsResultConverter: ValueConverter<ReverseBoolsResultConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any null or unset input gives false.
            if(values.Any(t=>t == null) || values.Any(t=>t == DependencyProperty.UnsetValue))
                return false;
            // Starting from true, each value is negated and ANDed in: [false, false] gives true,
            // [false, true] gives false, and an empty array gives true.
            return values.Aggregate(true, (current, value)=>current & !(bool)value);
        }
    }
}
