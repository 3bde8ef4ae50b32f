using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// Shows an element when the bound enum value is the member the parameter names (the member itself or its
    /// name); otherwise collapses it. One way only.
    /// </summary>
    public class EnumToVisibilityConverter<T> : IValueConverter where T : struct
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsParameter(value, parameter) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        internal static bool IsParameter(object value, object parameter)
        {
            if (!(value is T) || parameter == null)
            {
                return false;
            }
            T member = parameter is T ? (T)parameter : (T)Enum.Parse(typeof(T), parameter.ToString());
            return member.Equals(value);
        }
    }

    /// <summary>
    /// The reverse of <see cref="EnumToVisibilityConverter{T}"/>: collapses an element when the bound enum value
    /// is the member the parameter names, and shows it otherwise.
    /// </summary>
    public class AntiEnumToVisibilityConverter<T> : IValueConverter where T : struct
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return EnumToVisibilityConverter<T>.IsParameter(value, parameter) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
