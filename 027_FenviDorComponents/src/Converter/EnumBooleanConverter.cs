/*
 * Binds an enum property to a boolean. Convert reports whether the bound enum value equals the
 * member named by the converter parameter, and ConvertBack turns true back into that member. A
 * missing parameter, a null value or an undefined enum value yields DependencyProperty.UnsetValue,
 * which WPF treats as no value produced.
 */
using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using System.Windows.Markup;

namespace FenviDor.Components.Converter
{
    public class EnumBooleanConverter : ValueConverter<EnumBooleanConverter>
    {
        public EnumBooleanConverter()
        {
        }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string text = parameter as string;
            if (text == null)
            {
                return DependencyProperty.UnsetValue;
            }

            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            var type = value.GetType();
            if (System.Enum.IsDefined(type, value) == false)
            {
                return DependencyProperty.UnsetValue;
            }

            // The parameter is parsed as a member of the value's own enum type, so it must name a
            // member or Enum.Parse throws. For example, parameter "Left" with value Left gives
            // true.
            return System.Enum.Parse(type, text).Equals(value);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string text = parameter as string;
            if (text == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // Only true maps back. False or null returns UnsetValue, so unchecking leaves the
            // source unchanged.
            return true.Equals(value) == true ? System.Enum.Parse(targetType, text) : DependencyProperty.UnsetValue;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
