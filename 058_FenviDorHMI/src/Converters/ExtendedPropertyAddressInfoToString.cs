/*
 * Turns an AddressInfo into the text shown for an extended property. For a Word address this is
 * the register abbreviations for 0 and 4 joined by "~", and a localized note read from resources
 * through StringParser is appended after it.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ICSharpCode.Core;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// Class ExtendedPropertyAddressInfoToString
    /// </summary>
    public class ExtendedPropertyAddressInfoToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = string.Empty;
            // Any value that is not an AddressInfo gives an empty string without the note.
            if (!(value is AddressInfo addressInfo)) return string.Empty;

            // 如果地址类型为寄存器，则获取缩写名称
            if (addressInfo.AddressType == AddressType.Word)
            {
                returnValue = addressInfo.GetRegAbbreviation(0);
                // When the first abbreviation is empty, the range is dropped and only the note
                // remains.
                if (returnValue != string.Empty)
                {
                    returnValue += "~" + addressInfo.GetRegAbbreviation(4);
                }
            }
            return returnValue + StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.TrialDeadline_Note}");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
