using System;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// An address in the newer form: the register it names is in Raw, and the address may be
    /// indexed, offset, or a label. Implemented by NewAddressInfo.
    /// </summary>
    public interface INewAddress
    {
        AddressType AddressType { get; }

        bool IsLabelAddress { get; }

        Guid? AddressLabelId { get; }

        IAddressRawData Raw { get; }

        SpeedType? Speed { get; }

        int IndexPosition { get; }

        bool UseIndex { get; }

        DataType? DataType { get; }

        bool UseOffset { get; }

        int Offset { get; }

        int AddressLength { get; }

        /// <summary>
        /// The words the address takes up.
        /// </summary>
        int OccupiedWord { get; }

        void SetAddressLength(int length);

        int WordOffset { get; }

        bool UseTagByteReference { get; }

        /// <summary>
        /// The address that holds the index, when UseIndex is set.
        /// </summary>
        INewAddress IndexAddress { get; }
    }
}
