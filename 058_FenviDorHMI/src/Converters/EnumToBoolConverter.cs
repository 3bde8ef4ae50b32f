/*
 * Maps an enum value to a bool by comparing it with the enum member named in the converter
 * parameter, and maps true back to that member. A parameter that is not a string or a null value
 * gives UnsetValue in either direction.
 */
using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.HMI.Converters
{
    public class EnumToBoolConverter : ValueConverter<EnumToBoolConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            if (parameterString == null)
                return DependencyProperty.UnsetValue;

            if (value == null)
                return DependencyProperty.UnsetValue;

            Type enumType = value.GetType();
            // Values that are not a defined member, such as a number outside the enum, give
            // UnsetValue instead of a comparison.
            if (!Enum.IsDefined(enumType, value))
                return DependencyProperty.UnsetValue;

            return Enum.Parse(enumType, parameterString).Equals(value);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            if (parameterString == null)
                return DependencyProperty.UnsetValue;

            // Only true writes back, parsed into targetType; false returns UnsetValue, so an
            // unchecked option leaves the source unchanged.
            if (!true.Equals(value))
                return DependencyProperty.UnsetValue;

            return Enum.Parse(targetType, parameterString);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
