/*
 * Combines three bindings into one flag: true only when the first int is 0, the second int is
 * above zero and the bool is false.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Build.Views.Converters
{
    public class CanDownloadConverter : ValueConverter<CanDownloadConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or unset entries give false before any cast; otherwise the order must be int,
            // int, bool or the casts throw.
            if (values.Any(t => t == null || t == DependencyProperty.UnsetValue))
                return false;

            bool boxStateIdle = (int)values[0] == 0;
            bool boxUpgradableCount = (int)values[1] > 0;
            bool isChecking = (bool)values[2];

            return boxStateIdle && boxUpgradableCount && !isChecking;
        }
    }
}
