using System;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// An address seen through its label: a label address reads its device, register, main and
    /// sub address and tag name from the address of the label it names (found in the label
    /// service); any other address, or a label that is no longer there, reads from itself. Id,
    /// IsLabelAddress and AddressLabelId stay those of the wrapped address.
    /// </summary>
    public class AddressWrapper : IAddress
    {
        private readonly IAddress _address;
        private readonly IReadonlyAddressLabelService _addressLabelService;

        public AddressWrapper(IAddress address, IReadonlyAddressLabelService addressLabelService, IReadonlyDeviceService deviceService,
            bool isLabelAddress, bool useReadablePsValidator = false)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            _address = address;
            _addressLabelService = addressLabelService;
        }

        /// <summary>
        /// The address the values are read from.
        /// </summary>
        public IAddress Target
        {
            get
            {
                if (_address.IsLabelAddress && _addressLabelService != null)
                {
                    var label = _addressLabelService.Labels.TryGetValue(_address.AddressLabelId);
                    if (label != null && label.Address != null)
                    {
                        return label.Address;
                    }
                }

                return _address;
            }
        }

        public Guid Id
        {
            get { return _address.Id; }
        }

        public AddressType AddressType
        {
            get { return Target.AddressType; }
        }

        public bool IsLabelAddress
        {
            get { return _address.IsLabelAddress; }
        }

        public Guid AddressLabelId
        {
            get { return _address.AddressLabelId; }
        }

        public Guid DeviceId
        {
            get { return Target.DeviceId; }
        }

        public int StationNo
        {
            get { return Target.StationNo; }
        }

        public bool UseStationReference
        {
            get { return Target.UseStationReference; }
        }

        public IAddress StationAddress
        {
            get { return Target.StationAddress; }
        }

        public bool UseByteReference
        {
            get { return Target.UseByteReference; }
        }

        public uint RegisterId
        {
            get { return Target.RegisterId; }
        }

        public uint SubAddressIndex
        {
            get { return Target.SubAddressIndex; }
        }

        public uint MainAddress
        {
            get { return Target.MainAddress; }
        }

        public uint SubAddress
        {
            get { return Target.SubAddress; }
        }

        public int BitCount
        {
            get { return Target.BitCount; }
        }

        public int WordCount
        {
            get { return Target.WordCount; }
        }

        public SpeedType Speed
        {
            get { return Target.Speed; }
        }

        public DataType DataType
        {
            get { return Target.DataType; }
        }

        public bool IsCombinedBits
        {
            get { return Target.IsCombinedBits; }
        }

        public int CombinedBitsCount
        {
            get { return Target.CombinedBitsCount; }
        }

        public MultiBitCombineDataType MultiBitCombineDataType
        {
            get { return Target.MultiBitCombineDataType; }
        }

        public bool UseAddressReference
        {
            get { return Target.UseAddressReference; }
        }

        public IAddress AddressReference
        {
            get { return Target.AddressReference; }
        }

        public bool AddressLabelIsVisible
        {
            get { return Target.AddressLabelIsVisible; }
        }

        public bool UseStationReferenceIsVisible
        {
            get { return Target.UseStationReferenceIsVisible; }
        }

        public bool UseAddressReferenceIsVisible
        {
            get { return Target.UseAddressReferenceIsVisible; }
        }

        public bool WordCountIsSet
        {
            get { return Target.WordCountIsSet; }
        }

        public bool WordCountIsVisible
        {
            get { return Target.WordCountIsVisible; }
        }

        public bool SpeedIsVisible
        {
            get { return Target.SpeedIsVisible; }
        }

        public bool DataTypeIsVisible
        {
            get { return Target.DataTypeIsVisible; }
        }

        public bool SysRegIsEnabled
        {
            get { return Target.SysRegIsEnabled; }
        }

        public bool SysRegIsVisible
        {
            get { return Target.SysRegIsVisible; }
        }

        public bool IsNull
        {
            get { return Target.IsNull; }
        }

        public string Abbreviation
        {
            get { return Target.Abbreviation; }
        }

        public string DeviceAndAbbreviation
        {
            get { return Target.DeviceAndAbbreviation; }
        }

        public uint RegCount
        {
            get { return Target.RegCount; }
        }

        public FormulaRegisterKey FormulaRegisterId
        {
            get { return Target.FormulaRegisterId; }
        }

        public string TagName
        {
            get { return Target.TagName; }
        }

        public bool UseOffset
        {
            get { return Target.UseOffset; }
        }

        public int Offset
        {
            get { return Target.Offset; }
        }

        public int IndexPosition
        {
            get { return Target.IndexPosition; }
        }

        public NumberType NewSubAddressIndexType
        {
            get { return Target.NewSubAddressIndexType; }
        }

        public IAddress NewSubAddressIndex
        {
            get { return Target.NewSubAddressIndex; }
        }

        public int WordOffset
        {
            get { return Target.WordOffset; }
        }

        public bool UseTagByteReference
        {
            get { return Target.UseTagByteReference; }
        }
    }
}
