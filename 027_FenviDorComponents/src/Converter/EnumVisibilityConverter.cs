/*
 * Shows an element only when a bound enum value equals the member named in the converter
 * parameter, and collapses it otherwise. In the other direction it writes that member back when
 * the target reports Visible. A null parameter, a null value or an undefined value all give
 * Collapsed in Convert.
 */
using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Components.Converter
{
    public class EnumVisibilityConverter : ValueConverter<EnumVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var enumString = parameter as string;
            if (enumString == null)
            {
                return Visibility.Collapsed;
            }
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            var enumType = value.GetType();
            if (!Enum.IsDefined(enumType, value))
            {
                return Visibility.Collapsed;
            }
            else
            {
                // Parse is case-sensitive by default and throws when the text names no member of
                // the value's type.
                var enumValue = Enum.Parse(enumType, enumString);
                if (enumValue.Equals(value))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var enumString = parameter as string;
            if (enumString == null)
            {
                return Visibility.Collapsed;
            }
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            // GetUnderlyingType unwraps a nullable enum target, so Mode? becomes Mode, because
            // Enum.Parse needs the enum type itself.
            var enumType = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (Visibility.Visible.Equals(value))
            {
                return Enum.Parse(enumType, enumString);
            }
            // Hidden or Collapsed gives UnsetValue, so the binding leaves the source property
            // unchanged.
            return DependencyProperty.UnsetValue;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return Instance;
        }

    
    }
}
