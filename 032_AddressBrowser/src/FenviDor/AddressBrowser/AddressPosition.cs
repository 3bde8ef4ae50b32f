using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;

namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// The register units an address occupies: from its main address, one unit per bit of a bit
    /// address or per word of a word address (at least one), as AddressInfoDto counts OccupiedWord.
    /// </summary>
    public struct AddressPosition
    {
        public AddressPosition(uint start, uint count)
        {
            Start = start;
            Count = count;
        }

        public uint Start { get; private set; }

        public uint Count { get; private set; }

        public bool ContainIndex(uint index)
        {
            return index >= Start && index - Start < Count;
        }
    }

    public static class AddressPositionExtensions
    {
        public static AddressPosition GetPosition(this AddressInfo address)
        {
            var count = address.AddressType == AddressType.Bit ? address.BitCount : address.WordCount;
            return new AddressPosition(address.MainAddress, count <= 0 ? 1u : (uint)count);
        }
    }
}
