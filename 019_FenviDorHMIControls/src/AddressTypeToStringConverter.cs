/*
 * Maps AddressType to its short register label and back: Bit to "LW.B" and Word to "LW".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi.Address;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// 地址类型与字符串之间的转换器
    /// </summary>
    [ValueConversion(typeof(SpeedType), typeof(string))]
    public class AddressTypeToStringConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast needs a boxed AddressType; other address types fall to the default branch.
            switch ((AddressType)value)
            {
                    case AddressType.Bit:
                        return "LW.B";
                    case AddressType.Word:
                        return "LW";
                    default:
                        // An address type without a label yields null.
                        return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The match is exact and case-sensitive, so any other string, including null, converts
            // back to null.
            if ((string)value == "LW.B")
                return AddressType.Bit;
            if ((string)value == "LW")
                return AddressType.Word;
            return null;

        }
    }
}
