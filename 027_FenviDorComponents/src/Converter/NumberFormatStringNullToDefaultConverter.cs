/*
 * Passes a bound value through as its ToString text in both binding directions. It substitutes "0"
 * when the value is null or its text is empty, so the result is always a string.
 */
using System;
using System.Windows.Data;


namespace FenviDor.Components.Converter
{
    public class NumberFormatStringNullToDefaultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string returnValue = "0";

            if (value == null)
            {
                returnValue = "0";
            }
            else
            {
                // Only exact emptiness is caught. Whitespace such as " " passes through unchanged,
                // and 12 becomes "12".
                if (value.ToString() == string.Empty)
                {
                    returnValue = "0";
                }
                else
                {
                    returnValue = value.ToString();
                }
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string returnValue = "0";

            if (value == null)
            {
                returnValue = "0";
            }
            else
            {
                // This follows the same rules as Convert, so an emptied text value is written back
                // as "0".
                if (value.ToString() == string.Empty)
                {
                    returnValue = "0";
                }
                else
                {
                    returnValue = value.ToString();
                }
            }

            return returnValue;
        }
    }
}
