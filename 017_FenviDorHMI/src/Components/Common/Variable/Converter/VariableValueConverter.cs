/*
 * Turns a bound value into a long by parsing its text, gives 0 for null or
 * DependencyProperty.UnsetValue, and passes values back unchanged.
 */
using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Common.Variable;

namespace FenviDor.Hmi.Components.Common.Variable.Converter
{
    public class VariableValueConverter : ValueConverter<VariableValueConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Text that is not a whole number, such as "1.5", makes Int64.Parse throw.
            return value == null || value == DependencyProperty.UnsetValue ? 0 : Int64.Parse(value.ToString());
        }

        public override object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
