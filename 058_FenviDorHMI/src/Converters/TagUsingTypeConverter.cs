/*
 * Links a TextUsingType property to a set of check controls. Each control passes its own
 * TextUsingType as the parameter, shows as checked when the value equals it, and writes it back
 * only while checked.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Text;
using System;
using System.Globalization;
using System.Windows;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// 读写类型转换器
    /// </summary>
    public class TagUsingTypeConverter : ValueConverter<TagUsingTypeConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is cast before the null check, so it must be a TextUsingType value
            // rather than text, even when the value is null.
            var p = (TextUsingType)parameter;
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            return ((TextUsingType)value).Equals(p);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var p = (TextUsingType)parameter;
            // An unchecked or null state returns UnsetValue, which leaves the source untouched.
            if (!(true.Equals(value)))
            {
                return DependencyProperty.UnsetValue;
            }
            return p;
        }
    }
}
