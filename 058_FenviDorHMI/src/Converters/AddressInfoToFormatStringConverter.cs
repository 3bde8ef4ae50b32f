/*
 * Turns a bound AddressInfo into register abbreviation text, picking one register or a range from
 * the comma-separated binding parameter. Any other value yields an empty string, and conversion is
 * one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Converters
{
    public class AddressInfoToFormatStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var address = value as AddressInfo;
            if (null == address)
            {
                return string.Empty;
            }
            var str = parameter as string;
            if (string.IsNullOrWhiteSpace(str))
            {
                return  address.GetRegAbbreviation(0);
            }
            // A count of 2 keeps everything after the first comma together: "3,7" gives indexes 3
            // and 7, while "3,7,9" leaves "7,9" as the end text, which fails to parse and becomes
            // 0.
            var arr = str.Split(new string[] { ",", }, 2,
                                      StringSplitOptions.None);
            if (arr.Length == 0)
            {
                return address.GetRegAbbreviation(0);
            }
            else if (arr.Length == 1)
            {
                uint index = 0;
                // A parameter that is not an unsigned number leaves index at 0.
                uint.TryParse(arr[0], out index);
                var data = address.GetRegAbbreviation(index);
                if (!string.IsNullOrEmpty(data))
                {
                    return data;
                }
                // When no abbreviation comes back, the raw index is shown with an LW prefix, so
                // parameter "5" gives "LW5".
                return "LW" + index;
            }
            else if (arr.Length == 2)
            {
                uint startIndex = 0;
                uint endIndex = 0;
                uint.TryParse(arr[0], out startIndex);
                uint.TryParse(arr[1], out endIndex);

                // Output is "start~end"; only the end lookup passes true to GetRegAbbreviation.
                return string.Format("{0}~{1}", address.GetRegAbbreviation(startIndex), address.GetRegAbbreviation(endIndex, true));
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            return null;
        }
    }
}
