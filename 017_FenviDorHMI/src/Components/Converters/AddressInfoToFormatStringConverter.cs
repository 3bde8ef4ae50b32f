/*
 * Turns a NewAddressInfo into display text for a binding. It builds abbreviations from the
 * address's own device and label services, and the converter parameter chooses between a plain
 * abbreviation, one at an offset, or a start~end range.
 */
using FenviDor.Hmi.Address;
using FenviDor.Models;
using System;
using System.Windows.Data;

namespace FenviDor.Hmi.Components.Converters
{
    public class AddressInfoToFormatStringConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var addressInfo = value as NewAddressInfo;

            // A value that is not a NewAddressInfo, including null, shows as empty text.
            if (addressInfo == null)
            {
                return string.Empty;
            }

            var formatStr = parameter as string;

            if (string.IsNullOrWhiteSpace(formatStr))
            {
                return AddressHelper.GetAbbreviation(addressInfo, addressInfo.DeviceService, addressInfo.AddressLabelService);
            }

            // The parameter splits into at most two parts. For "1,2,3" the parts are "1" and
            // "2,3", and the second part then fails to parse.
            var availableParams = formatStr.Split(new string[] { "," }, 2, StringSplitOptions.None);

            if (availableParams.Length == 0)
            {
                return AddressHelper.GetAbbreviation(addressInfo, addressInfo.DeviceService, addressInfo.AddressLabelService);
            }
            else if (availableParams.Length == 1)
            {
                uint offset = 0;

                // A part that doesn't parse leaves the offset at 0, so "abc" gives the
                // abbreviation at offset 0.
                uint.TryParse(availableParams[0], out offset);

                return AddressHelper.GetAbbreviation(addressInfo, addressInfo.DeviceService, addressInfo.AddressLabelService, offset);
            }
            else if (availableParams.Length == 2)
            {
                uint startOffset = 0;
                uint length = 0;

                uint.TryParse(availableParams[0], out startOffset);

                uint.TryParse(availableParams[1], out length);

                // The second part is a length, not an end. For "3,4", startOffset is 3 and
                // endOffset is 7, which shows as abbreviation(3)~abbreviation(7).
                var endOffset = startOffset + length;

                return string.Format("{0}~{1}", AddressHelper.GetAbbreviation(addressInfo, addressInfo.DeviceService, addressInfo.AddressLabelService, startOffset), AddressHelper.GetAbbreviation(addressInfo, addressInfo.DeviceService, addressInfo.AddressLabelService, endOffset));
            }

            throw new NotSupportedException();
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
