/*
 * Replaces a null bound value with the integer 10 and otherwise parses the value's text as an int.
 * Both directions work the same way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    public class NullToDefaultConverter:IValueConverter
    {

        public Object Convert(Object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            int resultNumInt=0;
            if (value==null)
            {
                resultNumInt = 10;
            }
            else
            {
                // For example, "25" gives 25. Text that is not a whole number makes int.Parse
                // throw FormatException.
                resultNumInt = int.Parse(value.ToString());
            }
            return resultNumInt;

        }

        public object ConvertBack(Object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            int resultNumInt = 0;
            if (value == null)
            {
                resultNumInt = 10;
            }
            else
            {
                // ConvertBack repeats Convert, so a null from the target also becomes 10.
                resultNumInt = int.Parse(value.ToString());
            }
            return resultNumInt;

        }
    }
}
