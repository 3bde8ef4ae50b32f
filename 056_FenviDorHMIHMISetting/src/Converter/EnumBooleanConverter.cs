/*
 * Serves as a general enum-to-radio-button converter. The string parameter names an enum member,
 * and Convert returns true when the bound value equals that member. ConvertBack returns the member
 * only for true. ProvideValue hands XAML the shared Instance.
 */
namespace FenviDor.HMI.HMISetting.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using Torvoto.Obdetor.Commons.Windows.Converters;

    public class EnumBooleanConverter : ValueConverter<EnumBooleanConverter>
    {
      

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = parameter as string;

            if (text == null)
            {
                return DependencyProperty.UnsetValue;
            }

            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            var valueType = value.GetType();
            // Values that are not named members, such as an integer cast to the enum, yield
            // UnsetValue instead of false.
            if (!Enum.IsDefined(valueType, value))
            {
                return DependencyProperty.UnsetValue;
            }

            // Parsing is case-sensitive against the value's own type; a parameter that names no
            // member throws ArgumentException.
            return Enum.Parse(valueType, text).Equals(value);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = parameter as string;

            if (text == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // False or null yields UnsetValue, so unchecking a button never writes to the source.
            if (!true.Equals(value))
            {
                return DependencyProperty.UnsetValue;
            }

            // The text is parsed against targetType, the bound property's type, which must be an
            // enum.
            return Enum.Parse(targetType, text);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
