/*
 * Returns true only when both bound counts, audit log variables at index 0 and images at index 1,
 * are positive.
 */
namespace FenviDor.Build.Views.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using Torvoto.Obdetor.Commons.Windows.Converters;

    public class CanGoToNextConverter : ValueConverter<CanGoToNextConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or unset input returns false before either int cast can throw.
            if (values.Any(t => t == null) || values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return false;
            }

            var hasAuditLogVariables = (int)values[0] > 0;
            var hasImages = (int)values[1] > 0;
            // For example, counts 2 and 0 give false, and 2 and 1 give true.
            return hasAuditLogVariables && hasImages;
        }
    }
}
