using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// Checks the radio button whose parameter (a TEnum member or its name) is the bound value;
    /// checking it writes that member back, unchecking writes nothing.
    /// </summary>
    public class EnumToBoolConverter<TEnum> : IValueConverter where TEnum : struct
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is TEnum && Equals(value, ToEnum(parameter));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? ToEnum(parameter) : DependencyProperty.UnsetValue;
        }

        private static TEnum ToEnum(object parameter)
        {
            return parameter is TEnum ? (TEnum)parameter : (TEnum)Enum.Parse(typeof(TEnum), parameter.ToString());
        }
    }
}
