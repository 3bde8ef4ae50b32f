/*
 * Builds the G-code trigger label for a bound AddressInfo by filling a localized template with the
 * abbreviations of its registers 0 to 3. The conversion is one-way, since ConvertBack throws.
 */
using System;
using System.Windows.Data;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Converter.GcodeConverter
{
    public class AddressInfoGcodeAbbreviationToString:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var addressinfo = value as AddressInfo;
            if (addressinfo == null)
            {
                return string.Empty;
            }
            // An AddressInfo whose DeviceId is Guid.Empty also shows empty text instead of the
            // template.
            if (addressinfo != null && (Equals(addressinfo.DeviceId, Guid.Empty)))
            {
                return string.Empty;
            }
            // The template's {0} to {3} receive the four abbreviations in index order.
            // string.Format ignores any argument that has no placeholder.
            return string.Format(StringParser.Parse("${res:FenviDor.G.code.Trigger.the.G-code}"), addressinfo.GetRegAbbreviation(0), addressinfo.GetRegAbbreviation(1), addressinfo.GetRegAbbreviation(2), addressinfo.GetRegAbbreviation(3));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
