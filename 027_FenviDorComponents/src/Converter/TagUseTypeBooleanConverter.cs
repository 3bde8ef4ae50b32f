/*
 * Binds a tag use type enum to a boolean. Convert returns true when the bound value equals the
 * member named by the parameter. ConvertBack differs from EnumBooleanConverter: any non-true input
 * writes the enum's "None" member, so unchecking resets the tag use type. The target enum must
 * have a None member, or Enum.Parse throws.
 */
using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 标签使用类型值转换成布尔类型
    /// </summary>
    public class TagUseTypeBooleanConverter : ValueConverter<TagUseTypeBooleanConverter>
    {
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

            // For example, a parameter naming the bound member gives true, and any other defined
            // member gives false. A parameter that names no member makes Enum.Parse throw.
            return System.Enum.Parse(type, text).Equals(value);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string text = parameter as string;
            if (text == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // False, null or any non-boolean value all map to None.
            if (true.Equals(value) == false)
            {
                return System.Enum.Parse(targetType, "None");
            }

            // A checked control writes the member named by the parameter.
            return System.Enum.Parse(targetType, text);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns the Instance member of the ValueConverter base.
            return Instance;
        }
    }
}
