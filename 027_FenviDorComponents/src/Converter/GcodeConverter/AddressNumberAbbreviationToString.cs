/*
 * Builds the localized current-line-number label for a bound AddressInfo from the abbreviations of
 * its registers 0, 1 and 2. It uses the same empty-text rules as the G-code trigger converter.
 * ConvertBack throws, so only one-way bindings work.
 */
using System;
using System.Windows.Data;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Converter.GcodeConverter
{
    public class AddressNumberAbbreviationToString:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var addressinfo = value as AddressInfo;
            if (addressinfo == null)
            {
                return string.Empty;
            }

            if (addressinfo != null && (Equals(addressinfo.DeviceId, Guid.Empty)))
            {
                return string.Empty;
            }
            // Three arguments go to {0} to {2}. A template containing {3} would make string.Format
            // throw FormatException.
            return string.Format(StringParser.Parse("${res:FenviDor.G.code.current_line_number}"), addressinfo.GetRegAbbreviation(0), addressinfo.GetRegAbbreviation(1),addressinfo.GetRegAbbreviation(2));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
