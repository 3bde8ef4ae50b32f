/*
 * Switches between two input elements bound to the same numeric data type. The element with
 * parameter "AddressBox" is shown for types whose name contains Hex or Binary, and the element
 * with parameter "Box" for all other types. Any other parameter, or a null value, gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    public class NumberFormatToAddressBoxVisibleConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var param = parameter.ToString();
            var result = Visibility.Collapsed;
            if (value != null)
            {
                var type = (Hmi.Components.Parts.NumericCharPart.NumericCharDataType)value;
                // The test is on the member's name text, so any member whose name contains Hex or
                // Binary follows it. Example: Hex16 shows AddressBox and collapses Box, while
                // FloatingPoint32bit_Symbol does the opposite.
                if (type.ToString().Contains("Hex") || type.ToString().Contains("Binary"))
                {
                    if (param == "AddressBox")
                    {
                        result = Visibility.Visible;
                    }
                    else
                    {
                        result = Visibility.Collapsed;
                    }
                }
                else
                {
                    if (param == "Box")
                    {
                        result = Visibility.Visible;
                    }
                    else
                    {
                        result = Visibility.Collapsed;
                    }
                }
            }
            return result;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
