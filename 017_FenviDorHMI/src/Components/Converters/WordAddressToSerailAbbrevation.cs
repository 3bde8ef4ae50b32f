/*
 * Produces the abbreviation for a word address, passing the converter parameter to the address's
 * own abbreviation method as a sub index. The guards and the label resolution match the bit
 * converter: missing inputs, or a label that cannot be resolved, give UnsetValue.
 */
using System;
using System.Windows;
using System.Globalization;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Services;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Parts.Indicator;

namespace FenviDor.Hmi.Components.Converters
{
    public class WordAddressToSerailAbbrevation : ValueConverter<WordAddressToSerailAbbrevation>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var newAddressInfo = value as NewAddressInfo;
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (newAddressInfo == null ||
                parameter == null ||
                services == null ||
                (newAddressInfo.IsLabelAddress && !newAddressInfo.AddressLabelId.HasValue))
                return DependencyProperty.UnsetValue;


            // The parameter must parse as an unsigned integer, otherwise a FormatException or
            // OverflowException is thrown.
            var subIndex = uint.Parse(parameter.ToString());

            NewAddressInfo addressInfo;

            // A label address is replaced by its resolved address, so the abbreviation shows the
            // concrete location rather than the label.
            if (newAddressInfo.IsLabelAddress)
            {
                var address = services.AddressLabelService.Labels.TryGetValue(newAddressInfo.AddressLabelId.Value)?.Address;
                if (address == null)
                    return DependencyProperty.UnsetValue;
                addressInfo = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(address, services.DeviceService, services.AddressLabelService);
            }
            else
            {
                addressInfo = newAddressInfo;
            }

            // The sub index is handed straight to GetAbbreviation, which produces the final text.
            return addressInfo.GetAbbreviation(services.DeviceService, services.AddressLabelService, subIndex);
        }
    }
}
