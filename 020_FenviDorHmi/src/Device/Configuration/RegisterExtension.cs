using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Device.Configuration
{
    /// <summary>
    /// Register lookups that address code calls on a device's configuration and on a combined
    /// register id (width in the upper 16 bits, as RegisterIdentity packs it).
    /// </summary>
    public static class RegisterExtension
    {
        /// <summary>
        /// The registers a bit or a word address can name: the bit registers for a bit address,
        /// the word-wide ones (Word, DWord, QWord) for a word address.
        /// </summary>
        public static IEnumerable<IRegister> GetRegisters(this IHasRegisters registers, AddressType addressType)
        {
            return registers.Registers.Where(r => (r.AddressWidth == AddressWidthType.Bit) == (addressType == AddressType.Bit));
        }

        public static AddressWidthType GetAddressWidthType(this uint combinedRegisterId)
        {
            return AddressHelper.GetAddressWidthType(combinedRegisterId);
        }

        public static uint GetRealRegisterId(this uint combinedRegisterId)
        {
            return AddressHelper.GetRealRegisterId(combinedRegisterId);
        }

        public static uint CombineRegisterId(this uint registerId, AddressWidthType addressWidthType)
        {
            return AddressHelper.CombineRegisterId(registerId, addressWidthType);
        }

        /// <summary>
        /// The register's id and width, as a new-form address names its register (056's PLC replace).
        /// </summary>
        public static RegisterIdentity GetCombinedRegisterId(this IRegister register)
        {
            return new RegisterIdentity(register.RegisterId, register.AddressWidth);
        }
    }
}
