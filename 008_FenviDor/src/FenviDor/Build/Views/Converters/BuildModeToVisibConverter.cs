/*
 * Turns a bound value into Visible when its text matches the converter parameter and into
 * Collapsed otherwise; converting back returns the parameter string.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Windows;
namespace FenviDor.Build.Views.Converters
{
    public class BuildModeToVisibConverter : ValueConverter<BuildModeToVisibConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Collapsed is the default, so any mismatch hides the element.
            var visible = Visibility.Collapsed;
            if (value == DependencyProperty.UnsetValue)
            {
                // An unset dependency property yields null rather than a Visibility.
                return null;
            }
            var strv = value.ToString();
            var strParam = parameter.ToString();
            if (string.Equals(strv, strParam))
                visible = Visibility.Visible;
            return visible;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The incoming Visibility is ignored: only a string parameter is returned, and
            // otherwise 0.
            string enumType = parameter as string;
            if (enumType != null)
            {
                return enumType;
            }
            return 0;
        }
    }
}
