/*
 * Two-way converter between text and IPAddress. Non-string or unparsable input becomes
 * IPAddress.None, and ConvertBack returns an address's text, or an empty string for anything else.
 */
using System;
using System.Windows.Data;
using System.Net;

namespace FenviDor.HMI.Controls.Converters
{
    public class StringToIPAddressV4Convertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IPAddress ret = IPAddress.None;
            if (value is string)
            {
                IPAddress parsed;
                if (IPAddress.TryParse(value.ToString(), out parsed))
                {
                    ret = parsed;
                }
            }
            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string ret = string.Empty;
            if(value is IPAddress)
            {
                ret = value.ToString();
            }
            return ret;
        }
    }
}
