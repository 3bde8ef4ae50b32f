/*
 * Holds the search criteria shared by address search options: the address type and device to
 * match, which of the register, station and speed filters are on and their target values, the tag
 * name, and the device and tag services used to resolve devices. AddressSearchOptions.IsMatch
 * reads these properties. DeviceId and DeviceService must be set before it runs, and when
 * ByRegister is on, RegisterId or FormulaRegisterId must be set for the device type in question.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using System;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    public abstract class AddressSearchOptionsBase
    {
        public AddressType AddressType
        {
            get; set;
        }

        public Guid? DeviceId
        {
            get; set;
        }

        public RegisterIdentity? RegisterId
        {
            get; set;
        }

        public FormulaRegisterKey? FormulaRegisterId
        {
            get; set;
        }

        public bool UseWordRegisterAsBit
        {
            get; set;
        }

        public bool ByRegister
        {
            get; set;
        }

        public bool ByStation
        {
            get; set;
        }

        public int StationNo
        {
            get; set;
        }

        public uint SubAddressIndex
        {
            get; set;
        }

        public bool BySpeed
        {
            get; set;
        }

        public SpeedType Speed
        {
            get; set;
        }

        public IReadonlyDeviceService DeviceService
        {
            get; set;
        }

        public IDeviceTagLibraryService DeviceTagService
        {
            get; set;
        }

        public IVariableTagLibraryService VariableTagService
        {
            get; set;
        }

        public NumberType NewSubAddressIndexType
        {
            get; set;
        }

        public string TagName
        {
            get; set;
        }
    }
}
