/*
 * Builds the text for one bit inside a word address, with the bit number given as the converter
 * parameter. A label address is first resolved through the label service into a concrete address.
 * Devices from the tag library yield "device.tag" with no bit part. Other devices yield the
 * register name, ".B", an optional sub index followed by ":", the main address, "." and the bit,
 * formatted for the register's address types. Indexing wraps that text in parentheses together
 * with the index and offset terms. Missing inputs give UnsetValue, and an unknown register gives
 * "??".
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Globalization;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Components.Parts.Indicator;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Hmi.Components.Converters
{
    public class WordAddressToBitAbbreviationConverter : ValueConverter<WordAddressToBitAbbreviationConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var newAddressInfo = value as NewAddressInfo;
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            // A label address without a label id cannot be resolved, so it is treated like missing
            // input.
            if (newAddressInfo == null ||
                parameter == null ||
                services == null ||
                (newAddressInfo.IsLabelAddress && !newAddressInfo.AddressLabelId.HasValue))
                return DependencyProperty.UnsetValue;

            // The parameter must parse as an unsigned integer; any other text throws here.
            var bit = uint.Parse(parameter.ToString());

            NewAddressInfo addressInfo;

            // Only the location comes from the resolved label address; the UseIndex, IndexAddress,
            // Offset and UseOffset values below are still read from the bound value.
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

            var stb = new StringBuilder();

            var raw = addressInfo.Raw;
            if (raw == null)
                return DependencyProperty.UnsetValue;

            // When the device is a tag-library device, the result is device name, ".", tag name,
            // and the bit parameter is ignored.
            var device = services.DeviceService.Devices.FirstOrDefault(t => t.Id == raw.DeviceId)?.GetConfiguration() as IPlcConfiguration;
            if (device != null && services.DeviceTagLibraryService.IsTagDevice(device.Id))
            {
                return stb.Append(device.Name).Append(".").Append(raw.TagName).ToString();
            }

            var register = AddressHelper.TryGetRegister(new FenviDor.Hmi.Models.Address.NewAddressToWriteableAddressAdapter(addressInfo), services.DeviceService);

            // "??" is returned as visible text, not UnsetValue, so the binding shows it instead of
            // its fallback.
            if (register == null)
                return "??";

            stb.Append(register.Name);
            stb.Append(".B");

            if (register.HasSubIndex)
            {
                // This reads raw like the rest, which is the resolved address when it came from a
                // label.
                var messageTo = raw.NewSubAddressIndexType == NumberType.Variable ? $"_{raw.NewSubAddressIndex.GetAbbreviation(services.DeviceService, services.AddressLabelService)}" : raw.SubAddressIndex.GetAddressHexValue(register.SubIndexType);
                // A variable sub index appears as "_" followed by that variable's abbreviation; a
                // fixed one is formatted by the register's sub index type.
                stb.Append(messageTo);
                stb.Append(":");
            }

            // With indexing and an offset of 2, the tail reads "(main.bit+index+2)"; without
            // indexing, only "main.bit" follows the prefix.
            if (newAddressInfo.UseIndex)
            {
                stb.Append("(");
            }

            stb.Append(raw.MainAddress.GetAddressHexValue(register.MainType));
            stb.Append(".");
            stb.Append(bit.GetAddressHexValue(register.SubType));

            if (newAddressInfo.UseIndex)
            {
                stb.Append("+");
            }

            if (newAddressInfo.UseIndex && newAddressInfo.IndexAddress != null)
            {
                stb.Append(newAddressInfo.IndexAddress.GetAbbreviation(services.DeviceService, services.AddressLabelService));
            }

            if (newAddressInfo.UseIndex && newAddressInfo.UseOffset)
            {
                stb.Append("+" + newAddressInfo.Offset);
            }

            if (newAddressInfo.UseIndex)
            {
                stb.Append(")");
            }

            return stb;
        }
    }
}
