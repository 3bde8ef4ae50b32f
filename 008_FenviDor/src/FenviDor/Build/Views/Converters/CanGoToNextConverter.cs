/*
 * Returns true only when both bound counts are positive; for example, values 3 and 0 give false.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Build.Views.Converters
{
    public class CanGoToNextConverter : ValueConverter<CanGoToNextConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or unset entries give false before the casts, which need at least two ints in
            // this order.
            if (values.Any(t => t == null || t == DependencyProperty.UnsetValue))
                return false;

            bool boxCount = (int)values[0] > 0;
            bool readableFileCount = (int)values[1] > 0;

            return boxCount && readableFileCount;
        }
    }
}
