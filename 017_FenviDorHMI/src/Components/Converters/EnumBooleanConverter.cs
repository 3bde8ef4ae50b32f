/*
 * Binds an enum property to boolean controls such as radio buttons. Each control's parameter names
 * one enum member. Convert reports whether the property equals that member, and ConvertBack
 * returns the member when the control becomes true.
 */
using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Hmi.Components.Converters
{
    public class EnumBooleanConverter : ValueConverter<EnumBooleanConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var parameterValue = parameter as String;

            if (parameterValue == null)
            {
                return DependencyProperty.UnsetValue;
            }

            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            var enumType = value.GetType();

            // A value not defined in its enum type, such as a combination of flags, gives
            // UnsetValue.
            if (!Enum.IsDefined(enumType, value))
            {
                return DependencyProperty.UnsetValue;
            }

            // The parameter is parsed as a member name of the bound value's own enum type.
            return Enum.Parse(enumType, parameterValue).Equals(value);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var parameterValue = parameter as String;

            if (parameterValue == null)
            {
                return DependencyProperty.UnsetValue;
            }

            if ((bool)value == true)
            {
                return Enum.Parse(targetType, parameterValue);
            }
            else
            {
                // A control turning false gives null rather than a member.
                return null;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
