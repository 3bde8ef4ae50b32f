/*
 * Converts a bound value to an int in both directions and substitutes the ConverterParameter,
 * parsed as an int, when the value is null.
 */
using System;

namespace FenviDor.Components.Converter
{
    public class TrendChartNullToDefaultConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int result = 0;

            //当值为null时，转为参数指定的默认值
            if (value == null)
            {
                // Example: parameter "100" with a null value yields 100. A missing or non-numeric
                // parameter throws.
                result = Int32.Parse(parameter.ToString());
            }
            else
            {
                // The value is parsed from its text, so 12 or "12" works, but 12.5 or "" throws
                // FormatException.
                result = Int32.Parse(value.ToString());
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int result = 0;

            //当值为null时，转为参数指定的默认值
            if (value == null)
            {
                // ConvertBack also returns an int whatever targetType is.
                result = Int32.Parse(parameter.ToString());
            }
            else
            {
                result = Int32.Parse(value.ToString());
            }

            return result;
        }
    }
}
