/*
 * Produces the position and size summary text for an output setting from three bound values:
 * whether X/Y is used, whether width/height is used, and the address. Abbreviations come from the
 * address through the project's device and address-label services, with an extra index argument
 * selecting each part. The size line is filled into a localized template by FormatWith. When both
 * flags are set, position and size appear on two lines.
 */
namespace FenviDor.Hmi.Components.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;

    using Torvoto.Obdetor.Commons.Windows.Converters;

    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Services;
    using FenviDor.Services.Fs;

    public class OutputSettingsTextConverter : ValueConverter<OutputSettingsTextConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than the 3 values read below, or any unset entry, returns the empty string
            // before the bool casts.
            if (values.Length < 3 || values.Any(p => p == DependencyProperty.UnsetValue))
            {
                return string.Empty;
            }

            var isXUsed = (bool)values[0];
            var isWUsed = (bool)values[1];
            var address = values[2] as NewAddressInfo;
            // A missing address or project returns null, unlike the empty string returned for bad
            // input above.
            if (address == null) { return null; }

            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null) { return null; }

            var outString = string.Empty;
            // X uses index 0 and Y uses index 1, separated by full-width colon and comma
            // characters.
            if (isXUsed)
            {
                outString += "X："
                            + address.GetAbbreviation(services.DeviceService, services.AddressLabelService, 0)
                            + "，Y："
                            + address.GetAbbreviation(services.DeviceService, services.AddressLabelService, 1);
            }

            // When both flags are set, the size goes on a new line and uses indexes 2 and 3, after
            // the two used by X and Y.
            if (isXUsed && isWUsed)
            {
                outString += "\n";
                outString += StringParser.Parse("${res:DisplaySetting_ComponentSize}")
                            .FormatWith(
                                address.GetAbbreviation(services.DeviceService, services.AddressLabelService, 2),
                                address.GetAbbreviation(services.DeviceService, services.AddressLabelService, 3));
            }
            else if (isWUsed)
            {
                // Size alone uses the abbreviation without an index plus index 1. With neither
                // flag set, the result stays an empty string.
                outString += StringParser.Parse("${res:DisplaySetting_ComponentSize}")
                        .FormatWith(
                            address.GetAbbreviation(services.DeviceService, services.AddressLabelService),
                            address.GetAbbreviation(services.DeviceService, services.AddressLabelService, 1));
            }

            return outString;
        }
    }
}
