/*
 * WPF value converters for view bindings. The first two compare the bound value's ToString() with
 * the converter parameter's ToString(): the first returns a nullable bool and the second returns
 * Visible or Collapsed. The third is a multi-value converter that shows an element only when both
 * bound booleans are false. Each ConvertBack ignores the incoming value and returns the parameter
 * string.
 */
using System;
using System.Linq;
using System.Windows;

namespace FenviDor.Build.Views.Converters
{
    public class BuildModeToBoolConverter : Torvoto.Obdetor.Commons.Windows.Converters.ValueConverter<BuildModeToBoolConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unresolved binding returns null before any comparison, so ToString() is never
            // called on the sentinel.
            if (value == DependencyProperty.UnsetValue)
            {
                return null;
            }
            // The comparison is an ordinal, case-sensitive string match, so an enum value matches
            // by its name. For example, ToString() "A" with parameter "A" gives true, and with "a"
            // gives false.
            var localMatch = value.ToString();
            var param = parameter.ToString();

            bool? result;
            if (localMatch == param)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Whenever the parameter is a string it is written back to the source, whatever the
            // value is. Otherwise the int 0 is returned.
            if (parameter is string s)
            {
                return s;
            }
            return 0;
        }
    }

    public class BuildModeToVisibConverter : Torvoto.Obdetor.Commons.Windows.Converters.ValueConverter<BuildModeToVisibConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility result;
            if (value == DependencyProperty.UnsetValue)
            {
                return null;
            }
            var localMatch = value.ToString();
            var param = parameter.ToString();
            if (localMatch == param)
            {
                result = Visibility.Visible;
            }
            else
            {
                result = Visibility.Collapsed;
            }
            return result;
        }

        /// <summary>
        /// convert back
        /// </summary>
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is string s)
            {
                return s;
            }
            return 0;

        }
    }
    public class ReverseMultiBoolToVisibilityConvert : Torvoto.Obdetor.Commons.Windows.Converters.ValueConverter<ReverseMultiBoolToVisibilityConvert>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Unset or null in any slot yields Collapsed here, so the casts below run only with
            // real values.
            if (values.Any(t => t == DependencyProperty.UnsetValue)) return Visibility.Collapsed;

            if (values.Any(t => t == null)) return Visibility.Collapsed;
            var isNeedReverse = (bool)values[0];

            var isSelected = (bool)values[1];
            // Visible only for (false, false). For example, (true, false) or (false, true) gives
            // Collapsed.
            if (isNeedReverse || isSelected) return Visibility.Collapsed;
            return Visibility.Visible;
        }
    }
}
