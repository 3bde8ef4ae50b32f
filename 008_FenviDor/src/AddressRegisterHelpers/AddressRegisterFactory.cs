/*
 * Wraps an address model and its services in an AddressContext with fixed defaults (null extra
 * value, both flags off, zero, word width), passes it to the register call of the given service
 * and returns that call's int result.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;

namespace AddressRegisterHelpers
{
	internal static class AddressRegisterFactory
	{
        public static int CreateAddressItem(
			#region Arguments

			[NotNull] this ServiceKind.Condition2 registerLibService,
			[NotNull] AddressModel address,
			[NotNull] IReadonlyDeviceService deviceService,
			[NotNull] IReadonlyAddressLabelService addressLabelService,
			object deviceSettings,
			object controlSource)


            #endregion
        {
			if (registerLibService == null) throw new ArgumentNullException("registerLibService");
			// Both object arguments are cast to concrete types here, so a non-null object of
			// another type throws InvalidCastException before register is reached.
			return registerLibService.register(
				new AddressContext(address, deviceService, addressLabelService, (DeviceTagContracts.DeviceSettings)deviceSettings,
					(ControlSource)controlSource,
					null,
					false,
					false,
					0u,
					AddressWidthType.Word)
			);
		}
	}
}
