using System;
using System.Linq;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// Address rules shared by the search, replace and build code: the combined register id of an
    /// address (width in the upper 16 bits, register id in the lower 16, as RegisterIdentity), the
    /// register an address names on its device, and the sub-address range of a register.
    /// </summary>
    public static class AddressHelper
    {
        public static uint GetRealRegisterId(uint combinedRegisterId)
        {
            return RegisterIdentity.FromCombinedRegisterId(combinedRegisterId).Id;
        }

        public static AddressWidthType GetAddressWidthType(uint combinedRegisterId)
        {
            return RegisterIdentity.FromCombinedRegisterId(combinedRegisterId).AddressWidthType;
        }

        public static uint CombineRegisterId(uint registerId, AddressWidthType addressWidthType)
        {
            return ((uint)addressWidthType << 16) | (registerId & 0xFFFF);
        }

        /// <summary>
        /// Compares two (main, sub) address pairs: the main address first, the sub address only
        /// when the main addresses are equal.
        /// </summary>
        public static bool GreaterThanOrEqual(uint mainAddress, uint subAddress, uint otherMainAddress, uint otherSubAddress)
        {
            return mainAddress > otherMainAddress || (mainAddress == otherMainAddress && subAddress >= otherSubAddress);
        }

        /// <summary>
        /// The highest sub address of a bit address: the last bit of the register's width when a
        /// word register is used as bits, else the last of the 2^subAddressLength positions of the
        /// register's own sub address. Word addresses have no sub address (0).
        /// </summary>
        public static uint GetMaxSubAddress(AddressType addressType, bool useWordRegisterAsBit, AddressWidthType addressWidth, uint subAddressLength)
        {
            if (addressType != AddressType.Bit)
            {
                return 0;
            }

            if (useWordRegisterAsBit)
            {
                switch (addressWidth)
                {
                    case AddressWidthType.Word:
                        return 15;
                    case AddressWidthType.DWord:
                        return 31;
                    case AddressWidthType.QWord:
                        return 63;
                    default:
                        return 0;
                }
            }

            return subAddressLength == 0 ? 0 : (uint)((1UL << (int)subAddressLength) - 1);
        }

        /// <summary>
        /// The register of a device: a recipe device's formula register by its key, any other
        /// device's register by id and width, from the device's configuration.
        /// </summary>
        public static IRegister GetRegister(IDevice device, RegisterIdentity? registerId, FormulaRegisterKey? formulaRegisterId)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            var register = TryGetRegister(device, registerId, formulaRegisterId);
            if (register == null)
            {
                throw new InvalidOperationException("The register is not found on the device.");
            }

            return register;
        }

        public static IRegister TryGetRegister(IDevice device, RegisterIdentity? registerId, FormulaRegisterKey? formulaRegisterId)
        {
            var registers = device.TryGetConfiguration() as IHasRegisters;
            if (registers == null)
            {
                return null;
            }

            if (device.DeviceType == DeviceType.Recipe)
            {
                return formulaRegisterId.HasValue
                    ? registers.Registers.OfType<IFormulaRegister>().FirstOrDefault(r => r.Key.Equals(formulaRegisterId.Value))
                    : null;
            }

            return registerId.HasValue ? registers.GetRegister(registerId.Value.Id, registerId.Value.AddressWidthType) : null;
        }

        /// <summary>
        /// The register an address names, on the address's device; null when the device or the
        /// register is not there.
        /// </summary>
        public static IRegister TryGetRegister(IAddress address, IReadonlyDeviceService deviceService)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            var device = deviceService.Devices.TryGetValue(address.DeviceId);
            if (device == null)
            {
                return null;
            }

            return TryGetRegister(device, RegisterIdentity.FromCombinedRegisterId(address.RegisterId), address.FormulaRegisterId);
        }

        public static IRegister GetRegister(IAddress address, IReadonlyDeviceService deviceService)
        {
            var register = TryGetRegister(address, deviceService);
            if (register == null)
            {
                throw new InvalidOperationException("The register of the address is not found.");
            }

            return register;
        }

        /// <summary>
        /// An address value as the register writes it: octal, decimal or upper-case hexadecimal.
        /// </summary>
        public static string GetAddressHexValue(uint value, HexType hexType)
        {
            switch (hexType)
            {
                case HexType.Oct:
                    return Convert.ToString(value, 8);
                case HexType.Hex:
                    return value.ToString("X");
                default:
                    return value.ToString();
            }
        }
    }
}
