/*
 * Turns an AddressInfo into register abbreviation text for display, led by an optional converter
 * parameter. With no parameter it shows register 0. A single number picks one register.
 * "index,offset" gives a "first~last" range. Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Formula.Converter
{
    public class AddressInfoToFormatStringConverter : IValueConverter
    {
        #region implement IValueConverter

        /// <summary>
        /// Returns an empty string when the bound value is not an AddressInfo, so a missing address
        /// shows as blank text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            AddressInfo addressInfo = value as AddressInfo;
            if (addressInfo == null)
            {
                return string.Empty;
            }

            string text = parameter as string;
            if (string.IsNullOrWhiteSpace(text))
            {
                return addressInfo.GetRegAbbreviation(0);
            }

            // The count of 2 keeps everything after the first comma in the second part. With
            // "1,2,3", args[1] is "2,3", that parse fails, and the offset stays 0.
            string[] args = text.Split(new[] { ',' }, 2);
            if (args.Length == 0)
            {
                return addressInfo.GetRegAbbreviation(0);
            }

            if (args.Length == 1)
            {
                uint regIndex = 0;
                // An unparsable index leaves regIndex at 0, so the first register is shown.
                uint.TryParse(args[0], out regIndex);

                return addressInfo.GetRegAbbreviation(regIndex);
            }

            if (args.Length == 2)
            {
                uint regIndex = 0;
                uint regOffset = 0;

                uint.TryParse(args[0], out regIndex);
                uint.TryParse(args[1], out regOffset);

                // Example: parameter "3,4" gives abbreviations for registers 3 and 7, joined as
                // "{3}~{7}".
                uint inferiror = regIndex + regOffset;
                return string.Format("{0}~{1}", addressInfo.GetRegAbbreviation(regIndex), addressInfo.GetRegAbbreviation(inferiror));
            }

            throw new NotSupportedException();
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
