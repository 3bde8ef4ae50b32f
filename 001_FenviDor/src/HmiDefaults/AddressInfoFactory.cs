/*
 * Builds a fresh AddressInfoDto with default settings: a normal address, empty text fields and all
 * visibility flags on.
 */
using FenviDor.Models.HMI;
using System;

namespace HmiDefaults
{
    internal static class AddressInfoFactory
    {
        public static AddressInfoDto CreateDefaultAddressInfo()
        {
            // Each call gets its own Guid.NewGuid identifier. String fields start empty rather
            // than null, and SysRegIsEnabled also starts true.
            return new AddressInfoDto
            {
                Abbreviation = string.Empty,
                AddressLabelIsVisible = true,
                AddressType = AddressTypeDto.NormalAddress,
                DataTypeIsVisible = true,
                DeviceAndAbbreviation = string.Empty,
                Id = Guid.NewGuid(),
                SpeedIsVisible = true,
                SysRegIsVisible = true,
                SysRegIsEnabled = true,
                UseAddressReferenceIsVisible = true,
                UseStationReferenceIsVisible = true,
                WordCountIsVisible = true
            };
        }
    }
}
