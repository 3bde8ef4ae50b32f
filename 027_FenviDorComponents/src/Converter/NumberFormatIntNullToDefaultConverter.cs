/*
 * Turns a bound value into a double in both binding directions, treating null as 0 and otherwise
 * parsing the value's text.
 */
using System;
using System.Windows.Data;


namespace FenviDor.Components.Converter
{
    public class NumberFormatIntNullToDefaultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double returnValue = 0;

            if (value == null)
            {
                returnValue = 0;
            }
            else
            {
                // Double.Parse here uses the current culture, not the culture argument, and throws
                // on text that is not a number, such as an empty string. An int 42 becomes 42.0.
                returnValue = Double.Parse(value.ToString());
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double returnValue = 0;

            if (value == null)
            {
                returnValue = 0;
            }
            else
            {
                returnValue = Double.Parse(value.ToString());
            }

            return returnValue;
        }
    }
}
