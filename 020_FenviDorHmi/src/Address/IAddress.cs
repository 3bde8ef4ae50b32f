using System;
using FenviDor.Hmi.FormulaLibrary;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// A read-only view of an address binding: which device and register it names, how it is
    /// offset or referenced through other addresses, and how the address editor shows it.
    /// IWritableAddress adds the setters.
    /// </summary>
    public interface IAddress
    {
        Guid Id { get; }

        AddressType AddressType { get; }

        /// <summary>
        /// for Siemens Label: using label index ; Matageng Label : using label id
        /// </summary>
        bool IsLabelAddress { get; }

        Guid AddressLabelId { get; }

        Guid DeviceId { get; }

        int StationNo { get; }

        bool UseStationReference { get; }

        IAddress StationAddress { get; }

        bool UseByteReference { get; }

        uint RegisterId { get; }

        uint SubAddressIndex { get; }

        uint MainAddress { get; }

        uint SubAddress { get; }

        int BitCount { get; }

        int WordCount { get; }

        SpeedType Speed { get; }

        DataType DataType { get; }

        bool IsCombinedBits { get; }

        int CombinedBitsCount { get; }

        MultiBitCombineDataType MultiBitCombineDataType { get; }

        bool UseAddressReference { get; }

        IAddress AddressReference { get; }

        bool AddressLabelIsVisible { get; }

        bool UseStationReferenceIsVisible { get; }

        bool UseAddressReferenceIsVisible { get; }

        bool WordCountIsSet { get; }

        bool WordCountIsVisible { get; }

        bool SpeedIsVisible { get; }

        bool DataTypeIsVisible { get; }

        bool SysRegIsEnabled { get; }

        bool SysRegIsVisible { get; }

        /// <summary>
        /// True when no register is named (the abbreviation is empty).
        /// </summary>
        bool IsNull { get; }

        string Abbreviation { get; }

        string DeviceAndAbbreviation { get; }

        uint RegCount { get; }

        FormulaRegisterKey FormulaRegisterId { get; }

        string TagName { get; }

        bool UseOffset { get; }

        int Offset { get; }

        int IndexPosition { get; }

        NumberType NewSubAddressIndexType { get; }

        IAddress NewSubAddressIndex { get; }

        int WordOffset { get; }

        bool UseTagByteReference { get; }
    }
}
