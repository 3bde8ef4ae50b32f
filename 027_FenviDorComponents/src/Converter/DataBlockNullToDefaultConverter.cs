/*
 * Turns a bound value into a uint in both directions, substituting the binding parameter, parsed
 * as a uint, when there is no value.
 */
namespace FenviDor.Components.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class DataBlockNullToDefaultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            uint currentValue = 0;
            if (value == null)
            {
                // A null value with parameter "5" yields 5u, so the parameter must itself be
                // numeric text.
                currentValue = uint.Parse(parameter.ToString());
            }
            else
            {
                // The value is parsed from its ToString text, so "12" or a boxed 12 both give 12u.
                // Non-numeric text throws FormatException, and numbers outside the uint range
                // throw OverflowException.
                currentValue = uint.Parse(value.ToString());
            }

            return currentValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // As Convert, but blank text also falls back, so a cleared field maps back to the default.
            uint currentValue = 0;
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                currentValue = uint.Parse(parameter.ToString());
            }
            else
            {
                currentValue = uint.Parse(value.ToString());
            }

            return currentValue;
        }
    }
}
