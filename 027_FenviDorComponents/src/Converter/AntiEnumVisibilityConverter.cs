/*
 * Maps an enum value to the Visibility of an element that hides when the value equals the enum
 * member named by the converter parameter, and shows otherwise. ConvertBack turns this around for
 * two-way bindings and writes the named member back only when the target becomes Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Components.Converter
{
    public class AntiEnumVisibilityConverter : ValueConverter<AntiEnumVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var paramString = parameter as string;
            if (paramString == null)
            {
                return Visibility.Collapsed;
            }
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            var enumType = value.GetType();
            // Enum.IsDefined requires value to be an enum. An undefined number, such as a cast
            // integer or a combined flags value, also hides the element.
            if (!Enum.IsDefined(enumType, value))
            {
                return Visibility.Collapsed;
            }

            // Enum.Parse is case-sensitive here and throws if the parameter names no member.
            // Example: value A with parameter "A" gives Collapsed, and with "B" gives Visible.
            var result = Enum.Parse(enumType, paramString);
            return result.Equals(value) ? Visibility.Collapsed : Visibility.Visible;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var paramString = parameter as string;
            if (paramString == null)
            {
                return Visibility.Collapsed;
            }
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            // Nullable.GetUnderlyingType lets a Nullable enum target parse into its enum. Any
            // other visibility returns UnsetValue.
            var enumType = Nullable.GetUnderlyingType(targetType) ?? targetType;
            return Visibility.Collapsed.Equals(value) ? Enum.Parse(enumType, paramString) : DependencyProperty.UnsetValue;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
