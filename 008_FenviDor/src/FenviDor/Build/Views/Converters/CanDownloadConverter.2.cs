/*
 * Combines three bound values into one download flag: a zero status code, a positive image count
 * and no box update in progress.
 */
namespace FenviDor.Build.Views.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using Torvoto.Obdetor.Commons.Windows.Converters;

    public class CanDownloadConverter : ValueConverter<CanDownloadConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any null or unset input gives false before a cast is tried, so the flag stays off
            // until all bindings resolve.
            if (values.Any(t => t == null) || values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return false;
            }

            // Binding order matters: index 0 is the status code, 1 the image count, 2 the updating
            // flag; for example 0, 3, false gives true.
            var isSuccess = (int)values[0] == 0;
            var hasImages = (int)values[1] > 0;
            var boxUpdating = (bool)values[2];
            return isSuccess && hasImages && !boxUpdating;
        }
    }
}
