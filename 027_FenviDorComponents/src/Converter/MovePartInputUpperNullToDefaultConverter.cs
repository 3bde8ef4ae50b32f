/*
 * Supplies a default upper bound when the bound value is null. For parameter "X" or "Y" the
 * default is the integer from the "GetCurrentDisplayX" or "GetCurrentDisplayY" application service
 * call minus one. Any other parameter gives null. A non-null value is parsed as a double, and both
 * directions use the same logic.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torvoto.Core;

namespace FenviDor.Components.Converter
{
    public class MovePartInputUpperNullToDefaultConverter : IValueConverter
    {

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {

            if (value == null)
            {
                if ((string)parameter == "X")
                {
                    // For example, if the call returns 800, the default is 799. This default is
                    // returned as an int, while non-null values come back as double.
                    return AppService.Invoke<int>("GetCurrentDisplayX") - 1;
                }
                if ((string)parameter == "Y")
                {
                    return AppService.Invoke<int>("GetCurrentDisplayY") - 1;
                }
                return null;
            }
            // The value's text must parse as a double under the current culture, or double.Parse
            // throws.
            return double.Parse(value.ToString());

        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                if ((string)parameter == "X")
                {
                    return AppService.Invoke<int>("GetCurrentDisplayX") - 1;
                }
                if ((string)parameter == "Y")
                {
                    return AppService.Invoke<int>("GetCurrentDisplayY") - 1;
                }
                return null;
            }
            // ConvertBack repeats Convert, so a null from the target is also replaced with the
            // display-based default.
            return double.Parse(value.ToString());
        }
    }
}
