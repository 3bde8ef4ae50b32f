/*
 * Replaces a null upper bound with a display-based default. For parameter "X" or "Y" it uses the
 * "GetCurrentDisplayX" or "GetCurrentDisplayY" service result minus one, and any other parameter
 * gives null. It differs from MovePartInputUpperNullToDefaultConverter only in parsing non-null
 * values as int. Both directions behave the same.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torvoto.Core;

namespace FenviDor.Components.Converter
{
    public class MovePartUpperNullToDefaultConverter : IValueConverter
    {

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {

            if (value == null)
            {
                if ((string)parameter == "X")
                {
                    // For example, a returned value of 1024 gives a default of 1023.
                    return AppService.Invoke<int>("GetCurrentDisplayX") - 1;
                }
                if ((string)parameter == "Y")
                {
                    return AppService.Invoke<int>("GetCurrentDisplayY") - 1;
                }
                return null;
            }
            // int.Parse needs whole-number text. Text such as "12.5" throws FormatException.
            return int.Parse(value.ToString());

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
            // ConvertBack is identical to Convert.
            return int.Parse(value.ToString());
        }
    }
}
