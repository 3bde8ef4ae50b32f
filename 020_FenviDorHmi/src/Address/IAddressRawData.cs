using System;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// The register part of an INewAddress: device, station, register (or formula register, for a
    /// recipe device) and the main and sub address in it.
    /// </summary>
    public interface IAddressRawData
    {
        AddressType AddressType { get; }

        DataType DataType { get; }

        Guid? DeviceId { get; }

        int StationNo { get; }

        bool UseStationAddress { get; }

        INewAddress StationAddress { get; }

        bool UseWordRegisterAsBit { get; }

        RegisterIdentity? RegisterId { get; }

        FormulaRegisterKey? FormulaRegisterId { get; }

        uint MainAddress { get; }

        uint SubAddress { get; }

        uint SubAddressIndex { get; }

        NumberType NewSubAddressIndexType { get; }

        INewAddress NewSubAddressIndex { get; }

        string TagName { get; }

        int TagIndexStart { get; }

        int TagIndexEnd { get; }

        int Length { get; }

        bool IsFilterReadOnly { get; }
    }
}
