/*
 * Turns an AddressInfo into display text for a one-way binding: the converter parameter gives one
 * register offset or a "start,end" pair, each offset goes through GetRegAbbreviation, and a pair
 * becomes two abbreviations joined by a tilde.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 地址信息转换为格式化字符串
    /// </summary>
    public class AddressInfoToFormatStringConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var address = value as AddressInfo;
            if (address == null)
            {
                return string.Empty;
            }

            // A parameter that is not a string is handled like a missing one, so it shows offset
            // 0.
            var offsetStr = parameter as string;

            if (string.IsNullOrWhiteSpace(offsetStr))
            {
                return address.GetRegAbbreviation(0);
            }

            // The count of 2 caps the split at two parts, so "2,5,9" gives "2" and "5,9", and the
            // second part then fails to parse and becomes 0.
            var offsetStrs = offsetStr.Split(new[] { "," }, 2, StringSplitOptions.None);
            if (offsetStrs.Length == 0)
            {
                return address.GetRegAbbreviation(0);
            }

            if (offsetStrs.Length == 1)
            {
                uint offset;
                // A failed parse leaves the offset at 0, so text such as "x" shows the same as no
                // parameter.
                uint.TryParse(offsetStrs[0], out offset);

                return address.GetRegAbbreviation(offset);
            }
            else if (offsetStrs.Length == 2)
            {
                uint offset1;
                uint.TryParse(offsetStrs[0], out offset1);

                uint offset2;
                uint.TryParse(offsetStrs[1], out offset2);
                // For "3,7" this gives the abbreviation of offset 3, a tilde, then the
                // abbreviation of offset 7 with the extra true flag.
                return string.Format("{0}~{1}", address.GetRegAbbreviation(offset1), address.GetRegAbbreviation(offset2, true));
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
