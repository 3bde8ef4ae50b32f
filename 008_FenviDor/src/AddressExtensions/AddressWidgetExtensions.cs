/*
 * Finds where an address model sits in a register table. It wraps the address and its services in
 * a device address and returns the table's index for that wrapper.
 */
using System;
using Torvoto.Annotations;

namespace AddressExtensions
{
    internal static class AddressWidgetExtensions
    {
        public static int CreateAddressEntry([NotNull] this RegisterTables.IRegisterTable registerLibService, [NotNull] FenviDor.Hmi.Models.Address.AddressModel address, [NotNull] FenviDor.Hmi.Device.IReadonlyDeviceService deviceService, [NotNull] FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService addressLabelService, object deviceTagService, object variableTagService)
        {
            if (registerLibService == null) throw new ArgumentNullException("registerLibService");
            // The two object parameters are cast to the tag service interfaces, so an object of
            // any other type throws InvalidCastException. The trailing arguments are fixed for
            // every call, with Word as the width type.
            return registerLibService.IndexOf(new AddressWrapping.DeviceAddress(address, deviceService, addressLabelService, (DeviceTagAccess.IDeviceTagService)deviceTagService, (VariableTags.IVariableTagService)variableTagService, null, false, false, 0, FenviDor.Hmi.Device.Configuration.AddressWidthType.Word));
        }
    }
}
