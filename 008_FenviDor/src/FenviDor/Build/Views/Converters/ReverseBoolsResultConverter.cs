/*
 * Yields true only when every bound boolean is false; null or unset inputs give false.
 */
using System;
using System.Linq;
using System.Windows;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Build.Views.Converters
{
    /// <summary>
    /// 反转得到合集的结果数据。
    /// </summary>
    public class ReverseBoolsResultConverter : ValueConverter<ReverseBoolsResultConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(t => t == null) || values.Any(t => t == DependencyProperty.UnsetValue))
                return false;

            // Seeded with true, so [false, false] gives true, [false, true] gives false, and an
            // empty array gives true.
            return values.Aggregate(true, (current, value) => current & !(bool)value);
        }
    }
}
