/*
 * Formats the word and bit address from values 0 and 1 of a multi-binding into one string. A zero
 * bit gives only the word, so 12 and 0 show "12" and 12 and 3 show "12.3".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// 字地址与位地址转换为字符串的转换器
    /// </summary>
    public class AddressToStringConverter : IMultiValueConverter
    {

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values must be boxed uint, since unboxing to any other type throws.
            var wordAddress = (uint)value[0];
            var bitAddress = (uint)value[1];
            if (bitAddress == 0)
                return wordAddress.ToString();
            return wordAddress + "." + bitAddress;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
