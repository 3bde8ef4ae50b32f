/*
 * Declares lookups for address devices, their registers and the local device, plus a way to clear
 * cached register data.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.Models.HMI
{
    public interface IAddressDeviceManager
    {
        AddressDeviceInfo GetAddressDeviceInfo(Guid deviceId);

        IList<AddressDeviceInfo> AddressDevices { get; }

        IList<AddressDeviceInfo> AddressDevicesWithoutRecipe { get; }

        /// <summary>
        /// Register ids are unsigned 32-bit; each lookup also takes a bit-or-word Boolean.
        /// </summary>
        RegisterInfo GetRegisterInfo(Guid deviceId, UInt32 registerId, Boolean bitOrWord);

        AddressDeviceInfo GetLocalDeviceInfo();

        AddressDeviceInfo GetLocalDeviceInfoFromHMIProjectInfo(object hmi, Boolean isNewProject = false);

        void ClearRegisterCache();
    }
}
