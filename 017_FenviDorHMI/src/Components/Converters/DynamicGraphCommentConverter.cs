/*
 * Describes which addresses drive a dynamic graphic's position, size or rotation. A multi-binding
 * supplies five values: the dynamic flag, the three enable flags and the base address. The
 * converter parameter names which section to describe. Enabled sections take consecutive offsets
 * from the base address in the order position, size, rotation, so each section's offset depends on
 * which earlier sections are on. Abbreviations come from the current project's device and label
 * services.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Services;
using System.Windows;

namespace FenviDor.Hmi.Components.Converters
{
    public class DynamicGraphCommentConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any binding that is still unresolved yields empty text instead of reaching the casts
            // below.
            if (values.Length != 5 ||
                values[0] == DependencyProperty.UnsetValue ||
                values[1] == DependencyProperty.UnsetValue ||
                values[2] == DependencyProperty.UnsetValue ||
                values[3] == DependencyProperty.UnsetValue ||
                values[4] == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            var isDynamicInfo = (bool)values[0];

            if (!isDynamicInfo)
            {
                return string.Empty;
            }

            var postionEnabled = (bool)values[1];
            var sizeEnabled = (bool)values[2];
            var rotateEnabled = (bool)values[3];
            var addressInfo = values[4] as NewAddressInfo;

            // The parameter is compared below against "postion", "size" and "rotate" exactly as
            // spelled. Any other text falls through to empty.
            var type = parameter.ToString();

            var services = HmiServices.ProjectService.CurrentProject?.Services;

            if (services == null || addressInfo == null)
            {
                return string.Empty;
            }

            // Position takes two addresses, X at offset 0 and Y at offset 1.
            if (type == "postion" && postionEnabled)
            {
                var addressInfoX = AddressHelper.GetAbbreviation(
                    addressInfo, services.DeviceService, services.AddressLabelService, 0);
                var addressInfoY = AddressHelper.GetAbbreviation(
                    addressInfo, services.DeviceService, services.AddressLabelService, 1);

                return string.Format(StringParser.Parse("${res:FenviDor.Components.Graphicses.DynamicGraphViewModel.PostionInfo}"), addressInfoX, addressInfoY);
            }
            else if (type == "size" && sizeEnabled)
            {
                uint uintOffset = 0;

                // Size follows position. With position enabled, X and Y sit at offsets 2 and 3;
                // otherwise they sit at 0 and 1.
                if (postionEnabled)
                {
                    uintOffset += 2;
                }

                var addressInfoX = AddressHelper.GetAbbreviation(
                    addressInfo, services.DeviceService, services.AddressLabelService, uintOffset + 0);
                var addressInfoY = AddressHelper.GetAbbreviation(
                    addressInfo, services.DeviceService, services.AddressLabelService, uintOffset + 1);

                return string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Graphicses.DynamicGraphViewModel.SizeInfo}"), addressInfoX, addressInfoY);
            }
            else if (type == "rotate" && rotateEnabled)
            {
                uint uintOffset = 0;
                // Rotation takes one address after the others. With both position and size enabled
                // it sits at offset 4, with one of them at 2, and with neither at 0.
                if (postionEnabled)
                {
                    uintOffset += 2;
                }
                if (sizeEnabled)
                {
                    uintOffset += 2;
                }

                var abbreviation = AddressHelper.GetAbbreviation(
                    addressInfo, services.DeviceService, services.AddressLabelService, uintOffset + 0);

                return string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Graphicses.DynamicGraphViewModel.RotateInfo}"), abbreviation);
            }
            // This is also reached when the requested section's flag is off.
            return string.Empty;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
