/*
 * Yields false only when the bound enum value equals the member named by the converter parameter.
 * It yields true otherwise, including when the parameter is not a string, the value is null, or
 * the value is not a defined member of its enum type.
 */
using System;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Components.Converter
{
    public class EnumToBooleanReturnFalseConverter : ValueConverter<EnumToBooleanReturnFalseConverter>
    {
        public EnumToBooleanReturnFalseConverter()
        {
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringParameter = parameter as string;
            if (stringParameter == null)
                return true;
            if (value == null)
                return true;

            var enumType = value.GetType();
            // Enum.IsDefined rejects combined flag values and casts of undefined numbers, so those
            // return true instead of reaching Enum.Parse.
            if (!Enum.IsDefined(enumType, value))
                return true;

            // Enum.Parse throws if the parameter names no member of the value's enum type. For
            // example, value Mode.Auto with parameter "Auto" gives false, and with "Manual" gives
            // true.
            return !Enum.Parse(enumType, stringParameter).Equals(value);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
