using System;
using System.Linq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;

namespace FenviDor.Hmi.Models.Address
{
    /// <summary>
    /// Shows a new-style address (INewAddress, an AddressData) as an IWritableAddress, so the
    /// search, replace, check and locating code written for the older address form reads and
    /// writes it. The fields pair as AddressToNewAddressDto pairs them: the register part lives in
    /// Raw, UseAddressReference/AddressReference are UseIndex/IndexAddress, UseByteReference is
    /// Raw.UseWordRegisterAsBit and the bit or word count is OccupiedWord. Writes go to the
    /// wrapped AddressData and its Raw.
    /// </summary>
    public class NewAddressToWriteableAddressAdapter : IWritableAddress
    {
        private readonly INewAddress _address;

        public NewAddressToWriteableAddressAdapter(INewAddress address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            _address = address;
        }

        /// <summary>
        /// The wrapped address when it is an AddressData (the writable form); else null.
        /// </summary>
        public AddressData NewAddress
        {
            get { return _address as AddressData; }
        }

        /// <summary>
        /// Called after the wrapped address was changed in place. Every member reads the wrapped
        /// address when asked, so there is nothing held here to bring up to date.
        /// </summary>
        public void RefreshAddressAdapter()
        {
        }

        /// <summary>
        /// Set by address providers whose address length is not checked against its data type.
        /// </summary>
        public bool IgnoreAddressLengthCheck { get; set; }

        public string AddressDescription { get; set; }

        private IAddressRawData Raw
        {
            get { return _address.Raw; }
        }

        private AddressRawData WritableRaw
        {
            get { return ((AddressData)_address).Raw; }
        }

        private static IAddress Wrap(INewAddress address)
        {
            return address == null ? null : new NewAddressToWriteableAddressAdapter(address);
        }

        private static AddressData ToAddressData(IAddress source)
        {
            return source == null ? null : new AddressData(AddressToNewAddressDto.AddressInfoToAddressDto(source));
        }

        /// <summary>
        /// A new-style address has no id of its own.
        /// </summary>
        public Guid Id
        {
            get { return Guid.Empty; }
        }

        public AddressType AddressType
        {
            get { return _address.AddressType; }
        }

        public bool IsLabelAddress
        {
            get { return _address.IsLabelAddress; }
            set { NewAddress.IsLabelAddress = value; }
        }

        public Guid AddressLabelId
        {
            get { return _address.AddressLabelId ?? Guid.Empty; }
            set { NewAddress.AddressLabelId = value; }
        }

        public Guid DeviceId
        {
            get { return Raw == null ? Guid.Empty : Raw.DeviceId ?? Guid.Empty; }
            set { WritableRaw.DeviceId = value; }
        }

        public int StationNo
        {
            get { return Raw == null ? 0 : Raw.StationNo; }
            set { WritableRaw.StationNo = value; }
        }

        public bool UseStationReference
        {
            get { return Raw != null && Raw.UseStationAddress; }
            set { WritableRaw.UseStationAddress = value; }
        }

        public IAddress StationAddress
        {
            get { return Raw == null ? null : Wrap(Raw.StationAddress); }
        }

        public bool UseByteReference
        {
            get { return Raw != null && Raw.UseWordRegisterAsBit; }
            set { WritableRaw.UseWordRegisterAsBit = value; }
        }

        /// <summary>
        /// The combined register id (width in the upper 16 bits), 0 when no register is named.
        /// </summary>
        public uint RegisterId
        {
            get
            {
                var registerId = Raw == null ? null : Raw.RegisterId;
                return registerId == null ? 0 : AddressHelper.CombineRegisterId(registerId.Value.Id, registerId.Value.AddressWidthType);
            }
            set { WritableRaw.RegisterId = RegisterIdentity.FromCombinedRegisterId(value); }
        }

        public uint SubAddressIndex
        {
            get { return Raw == null ? 0 : Raw.SubAddressIndex; }
            set { WritableRaw.SubAddressIndex = value; }
        }

        public uint MainAddress
        {
            get { return Raw == null ? 0 : Raw.MainAddress; }
            set { WritableRaw.MainAddress = value; }
        }

        public uint SubAddress
        {
            get { return Raw == null ? 0 : Raw.SubAddress; }
            set { WritableRaw.SubAddress = value; }
        }

        public int BitCount
        {
            get { return AddressType == AddressType.Bit ? _address.OccupiedWord : 0; }
        }

        public int WordCount
        {
            get { return AddressType == AddressType.Bit ? 0 : _address.OccupiedWord; }
        }

        public SpeedType Speed
        {
            get { return _address.Speed ?? SpeedType.Normal; }
            set { NewAddress.Speed = value; }
        }

        public DataType DataType
        {
            get { return _address.DataType ?? (Raw == null ? default(DataType) : Raw.DataType); }
            set { NewAddress.DataType = value; }
        }

        public bool IsCombinedBits
        {
            get { return false; }
        }

        public int CombinedBitsCount
        {
            get { return 0; }
        }

        public MultiBitCombineDataType MultiBitCombineDataType
        {
            get { return default(MultiBitCombineDataType); }
        }

        public bool UseAddressReference
        {
            get { return _address.UseIndex; }
        }

        public IAddress AddressReference
        {
            get { return Wrap(_address.IndexAddress); }
        }

        public bool AddressLabelIsVisible
        {
            get { return true; }
        }

        public bool UseStationReferenceIsVisible
        {
            get { return true; }
        }

        public bool UseAddressReferenceIsVisible
        {
            get { return true; }
        }

        /// <summary>
        /// A new-style address always carries its word count (OccupiedWord).
        /// </summary>
        public bool WordCountIsSet
        {
            get { return true; }
        }

        public bool WordCountIsVisible
        {
            get { return true; }
        }

        public bool SpeedIsVisible
        {
            get { return true; }
        }

        public bool DataTypeIsVisible
        {
            get { return true; }
        }

        public bool SysRegIsEnabled
        {
            get { return false; }
        }

        public bool SysRegIsVisible
        {
            get { return true; }
        }

        /// <summary>
        /// True when the address names no label, register, formula register or tag.
        /// </summary>
        public bool IsNull
        {
            get
            {
                if (IsLabelAddress)
                {
                    return AddressLabelId == Guid.Empty;
                }

                return Raw == null || (Raw.RegisterId == null && Raw.FormulaRegisterId == null && string.IsNullOrEmpty(Raw.TagName));
            }
        }

        /// <summary>
        /// The abbreviation, on the devices and labels of the current project.
        /// </summary>
        public string Abbreviation
        {
            get
            {
                var project = Services.HmiServices.ProjectService.CurrentProject;
                return project == null ? string.Empty : AddressHelper.GetAbbreviation(_address, project.Services.DeviceService, project.Services.AddressLabelService);
            }
        }

        /// <summary>
        /// "Device:Abbreviation", with the device's name in the current project; empty when the
        /// device is not there.
        /// </summary>
        public string DeviceAndAbbreviation
        {
            get
            {
                var project = Services.HmiServices.ProjectService.CurrentProject;
                var device = project == null ? null : project.Services.DeviceService.GetDeviceCoreInfos().FirstOrDefault(t => t.Id == DeviceId);
                return device == null ? string.Empty : device.Name + ":" + Abbreviation;
            }
        }

        /// <summary>
        /// The registers the address takes up (its AddressLength).
        /// </summary>
        public uint RegCount
        {
            get { return (uint)_address.AddressLength; }
        }

        public FormulaRegisterKey FormulaRegisterId
        {
            get { return Raw == null ? default(FormulaRegisterKey) : Raw.FormulaRegisterId ?? default(FormulaRegisterKey); }
            set { WritableRaw.FormulaRegisterId = value; }
        }

        public string TagName
        {
            get { return Raw == null ? null : Raw.TagName; }
            set { WritableRaw.TagName = value; }
        }

        public bool UseOffset
        {
            get { return _address.UseOffset; }
        }

        public int Offset
        {
            get { return _address.Offset; }
        }

        public int IndexPosition
        {
            get { return _address.IndexPosition; }
        }

        public NumberType NewSubAddressIndexType
        {
            get { return Raw == null ? default(NumberType) : Raw.NewSubAddressIndexType; }
            set { WritableRaw.NewSubAddressIndexType = value; }
        }

        public IAddress NewSubAddressIndex
        {
            get { return Raw == null ? null : Wrap(Raw.NewSubAddressIndex); }
        }

        public int WordOffset
        {
            get { return _address.WordOffset; }
        }

        public bool UseTagByteReference
        {
            get { return _address.UseTagByteReference; }
        }

        public void SetStationAddress(IAddress source)
        {
            WritableRaw.StationAddress = ToAddressData(source);
        }

        public void SetNewSubAddressIndex(IAddress source)
        {
            WritableRaw.NewSubAddressIndex = ToAddressData(source);
        }

        public void SetAddressReference(IAddress source)
        {
            NewAddress.IndexAddress = ToAddressData(source);
        }

        public void SetWordCount(int wordCount)
        {
            NewAddress.OccupiedWord = wordCount;
        }
    }
}
