using System;
using Torvoto.Core.Extensions;

namespace FenviDor.Hmi.Device.Configuration
{
    /// <summary>
    /// A register of a device: its id and its address width. Addresses store the two packed into
    /// one combined id, the width in the upper 16 bits and the id in the lower 16 bits.
    /// </summary>
    [Serializable]
    public struct RegisterIdentity : IEquatable<RegisterIdentity>
    {
        public RegisterIdentity(uint id, AddressWidthType addressWidthType)
        {
            Id = id;
            AddressWidthType = addressWidthType;
        }

        public uint Id { get; }

        public AddressWidthType AddressWidthType { get; }

        /// <summary>
        /// Takes a combined id apart into the register id and the width it carries.
        /// </summary>
        public static RegisterIdentity FromCombinedRegisterId(uint combinedRegisterId)
        {
            return new RegisterIdentity(combinedRegisterId & 0xFFFF, (AddressWidthType)((combinedRegisterId & 0xFFFF0000) >> 16));
        }

        /// <summary>
        /// The register id of a combined id, with the width given instead of the one it carries.
        /// </summary>
        public static RegisterIdentity FromCombinedRegisterId(uint combinedRegisterId, AddressWidthType addressWidthType)
        {
            return new RegisterIdentity(combinedRegisterId & 0xFFFF, addressWidthType);
        }

        public bool Equals(RegisterIdentity other)
        {
            return Id == other.Id && AddressWidthType == other.AddressWidthType;
        }

        public override bool Equals(object obj)
        {
            return obj is RegisterIdentity && Equals((RegisterIdentity)obj);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Concat(Id.GetHashCode(), AddressWidthType.GetHashCode());
        }

        public static bool operator ==(RegisterIdentity left, RegisterIdentity right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RegisterIdentity left, RegisterIdentity right)
        {
            return !left.Equals(right);
        }
    }
}
