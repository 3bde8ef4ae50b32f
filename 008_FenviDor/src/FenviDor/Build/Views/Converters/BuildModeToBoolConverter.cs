/*
 * Turns a bound value into a bool that is true only when its text matches the converter parameter,
 * and converts back by returning the parameter string.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Windows;
namespace FenviDor.Build.Views.Converters
{
    public class BuildModeToBoolConverter : ValueConverter<BuildModeToBoolConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unset dependency property yields null rather than a bool.
            if (value == DependencyProperty.UnsetValue)
            {
                return null;
            }
            var strv = value.ToString();
            var strParam = parameter.ToString();
            // The match is ordinal and case-sensitive, so a value whose text is "a" against the
            // parameter "A" yields false.
            if (string.Equals(strv, strParam))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The incoming value is ignored: a string parameter is returned as is, and anything
            // else gives 0.
            string enumType = parameter as string;
            if (enumType != null)
            {
                return enumType;
            }
            return 0;
        }
    }
}
