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

        Guid? DeviceId { get; set; }

        int StationNo { get; set; }

        bool UseStationAddress { get; set; }

        INewAddress StationAddress { get; }

        bool UseWordRegisterAsBit { get; }

        RegisterIdentity? RegisterId { get; set; }

        FormulaRegisterKey? FormulaRegisterId { get; }

        uint MainAddress { get; set; }

        uint SubAddress { get; }

        uint SubAddressIndex { get; }

        NumberType NewSubAddressIndexType { get; set; }

        INewAddress NewSubAddressIndex { get; }

        string TagName { get; }

        int TagIndexStart { get; }

        int TagIndexEnd { get; }

        int Length { get; }

        bool IsFilterReadOnly { get; }
    }
}
