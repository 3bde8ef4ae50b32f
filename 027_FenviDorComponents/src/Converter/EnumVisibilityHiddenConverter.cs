/*
 * Shows an element only while the bound enum value equals the member named by the converter
 * parameter. Otherwise it hides the element with Hidden, which, unlike Collapsed, keeps its layout
 * space.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Components.Converter
{
    public class EnumVisibilityHiddenConverter : ValueConverter<EnumVisibilityHiddenConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var paramString = parameter as string;
            if (paramString == null)
            {
                return Visibility.Hidden;
            }
            if (value == null)
            {
                return Visibility.Hidden;
            }

            var enumType = value.GetType();
            if (!Enum.IsDefined(enumType, value))
            {
                return Visibility.Hidden;
            }

            // Enum.Parse throws if the parameter names no member. A null parameter, a null value
            // or an undefined number hides the element before this point.
            var result = Enum.Parse(enumType, paramString);
            return result.Equals(value) ? Visibility.Visible : Visibility.Hidden;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
