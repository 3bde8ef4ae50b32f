/*
 * Holds the editable raw fields of an address (device, station, register, formula register, main
 * and sub address, tag, sub-index settings, length, data type and read-only filter) as CSLA
 * managed properties, and converts them to and from AddressRawDto. One constructor fills defaults
 * from the local device: the first register of the matching kind and a length derived from the
 * data type's word count. The other loads a saved DTO and upgrades older versions field by field.
 * SaveTo writes the current state back and always stamps version 4. The station address and the
 * variable sub-index address are child AddressData objects that save through their own SaveTo.
 */
using System;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Address
{
    /// <summary>
    ///   表示模型地址原始数据。
    /// </summary>
    [Serializable]
    public class AddressRawData :ReversableBusinessBase<AddressRawData>, IAddressRawData
    {
        #region Properties

        #region Data Type

        /// <summary>
        /// Each property is registered once per type in a static PropertyInfo and read and written
        /// through GetProperty and SetProperty, so CSLA can track changes and run rules for it.
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypeProperty =
            RegisterProperty<DataType>(c => c.DataType);
        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        #endregion

        #region Address Type

        /// <summary>
        /// A plain auto-property, not a registered one. Only the constructors set it, and SaveTo
        /// does not write it, so code that loads a DTO must pass the address type again.
        /// </summary>
        public AddressType AddressType { get; private set; }

        #endregion

        #region Device Id

        public static readonly PropertyInfo<Guid?> DeviceIdProperty =
            RegisterProperty<Guid?>(c => c.DeviceId);
        public Guid? DeviceId
        {
            get { return GetProperty(DeviceIdProperty); }
            set { SetProperty(DeviceIdProperty, value); }
        }

        #endregion

        #region StationNo

        public static readonly PropertyInfo<int> StationNoProperty =
            RegisterProperty<int>(c => c.StationNo);
        public int StationNo
        {
            get { return GetProperty(StationNoProperty); }
            set { SetProperty(StationNoProperty, value); }
        }

        #endregion

        #region UseStationAddress

        public static readonly PropertyInfo<bool> UseStationAddressProperty =
            RegisterProperty<bool>(c => c.UseStationAddress);
        /// <summary>
        ///   获取或设置是否启用站地址。
        /// </summary>
        public bool UseStationAddress
        {
            get { return GetProperty(UseStationAddressProperty); }
            set { SetProperty(UseStationAddressProperty, value); }
        }

        #endregion

        #region StationAddress

        /// <summary>
        /// Registered with RelationshipTypes.Child, so the nested AddressData is managed as a child
        /// object. It stays null when no station address was set or saved.
        /// </summary>
        public static readonly PropertyInfo<AddressData> StationAddressProperty =
            RegisterProperty<AddressData>(c => c.StationAddress, RelationshipTypes.Child);
        /// <summary>
        ///   获取或设置站地址。
        /// </summary>
        [CanBeNull]
        public AddressData StationAddress
        {
            get { return GetProperty(StationAddressProperty); }
            set { SetProperty(StationAddressProperty, value); }
        }

        #endregion

        #region UseWordRegisterAsBit

        public static readonly PropertyInfo<bool> UseWordRegisterAsBitProperty =
            RegisterProperty<bool>(c => c.UseWordRegisterAsBit);
        public bool UseWordRegisterAsBit
        {
            get { return GetProperty(UseWordRegisterAsBitProperty); }
            set { SetProperty(UseWordRegisterAsBitProperty, value); }
        }

        #endregion

        #region Register

        /// <summary>
        /// Stays null when the local device has no register of the requested kind, or when a DTO
        /// lacks the id or the width; SaveTo then writes neither value.
        /// </summary>
        public static readonly PropertyInfo<RegisterIdentity?> RegisterIdProperty =
            RegisterProperty<RegisterIdentity?>(c => c.RegisterId);
        public RegisterIdentity? RegisterId
        {
            get { return GetProperty(RegisterIdProperty); }
            set { SetProperty(RegisterIdProperty, value); }
        }

        #endregion

        #region Formula Registrer Id

        /// <summary>
        /// Set from a DTO only when both the formula id and its register type were saved, and saved
        /// back only when it has a value.
        /// </summary>
        public static readonly PropertyInfo<FormulaRegisterKey?> FormulaRegisterIdProperty =
            RegisterProperty<FormulaRegisterKey?>(c => c.FormulaRegisterId);
        public FormulaRegisterKey? FormulaRegisterId
        {
            get { return GetProperty(FormulaRegisterIdProperty); }
            set { SetProperty(FormulaRegisterIdProperty, value); }
        }

        #endregion

        #region SubAddressIndex

        public static readonly PropertyInfo<uint> SubAddressIndexProperty =
            RegisterProperty<uint>(c => c.SubAddressIndex);
        public uint SubAddressIndex
        {
            get { return GetProperty(SubAddressIndexProperty); }
            set { SetProperty(SubAddressIndexProperty, value); }
        }

        #endregion

        #region MainAddress

        public static readonly PropertyInfo<uint> MainAddressProperty =
            RegisterProperty<uint>(c => c.MainAddress);
        public uint MainAddress
        {
            get { return GetProperty(MainAddressProperty); }
            set { SetProperty(MainAddressProperty, value); }
        }

        #endregion

        #region SubAddress

        public static readonly PropertyInfo<uint> SubAddressProperty =
            RegisterProperty<uint>(c => c.SubAddress);
        public uint SubAddress
        {
            get { return GetProperty(SubAddressProperty); }
            set { SetProperty(SubAddressProperty, value); }
        }

        #endregion

        #region TagName

        public static readonly PropertyInfo<string> TagNameProperty =
            RegisterProperty<string>(c => c.TagName);
        public string TagName
        {
            get { return GetProperty(TagNameProperty); }
            set { SetProperty(TagNameProperty, value); }
        }

        #endregion

        #region TagIndexStart

        public static readonly PropertyInfo<int> TagIndexStartProperty =
            RegisterProperty<int>(c => c.TagIndexStart);
        public int TagIndexStart
        {
            get { return GetProperty(TagIndexStartProperty); }
            set { SetProperty(TagIndexStartProperty, value); }
        }

        #endregion

        #region TagIndexEnd

        public static readonly PropertyInfo<int> TagIndexEndProperty =
            RegisterProperty<int>(c => c.TagIndexEnd);
        public int TagIndexEnd
        {
            get { return GetProperty(TagIndexEndProperty); }
            set { SetProperty(TagIndexEndProperty, value); }
        }

        #endregion

        #region NewSubAddressIndexType

        public static readonly PropertyInfo<NumberType> NewSubAddressIndexTypeProperty =
            RegisterProperty<NumberType>(c => c.NewSubAddressIndexType);
        public NumberType NewSubAddressIndexType
        {
            get { return GetProperty(NewSubAddressIndexTypeProperty); }
            set { SetProperty(NewSubAddressIndexTypeProperty, value); }
        }

        #endregion

        #region NewSubAddressIndex

        /// <summary>
        /// Loaded from a DTO only when the saved index type is Variable. The first constructor sets
        /// the type to Variable but leaves this address null.
        /// </summary>
        public static readonly PropertyInfo<AddressData> NewSubAddressIndexProperty =
            RegisterProperty<AddressData>(c => c.NewSubAddressIndex, RelationshipTypes.Child);
        public AddressData NewSubAddressIndex
        {
            get { return GetProperty(NewSubAddressIndexProperty); }
            set { SetProperty(NewSubAddressIndexProperty, value); }
        }

        #endregion

        #region Length

        public static readonly PropertyInfo<int> LengthProperty =
           RegisterProperty<int>(c => c.Length);
        /// <summary>
        ///   数据长度
        /// </summary>
        public int Length
        {
            get { return GetProperty(LengthProperty); }
            set { SetProperty(LengthProperty, value); }
        }

        #endregion

        /// <summary>
        /// These explicit interface members expose the two child addresses as INewAddress, while
        /// the public properties keep the AddressData type.
        /// </summary>
        INewAddress IAddressRawData.StationAddress
        {
            get { return StationAddress; }
        }

        INewAddress IAddressRawData.NewSubAddressIndex
        {
            get { return NewSubAddressIndex; }
        }

        #region IsFilterReadOnly

        public static readonly PropertyInfo<bool> IsFilterReadOnlyProperty =
           RegisterProperty<bool>(c => c.IsFilterReadOnly);
        /// <summary>
        ///   获取或设置是否只读过滤地址。
        /// </summary>
        public bool IsFilterReadOnly
        {
            get { return GetProperty(IsFilterReadOnlyProperty); }
            set { SetProperty(IsFilterReadOnlyProperty, value); }
        }

        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Builds a new address that points at the local device. useWordAsBit changes which
        /// register kind is looked up only for a Bit address, and dataType affects only Length.
        /// </summary>
        public AddressRawData(AddressType addressType, [NotNull] IDeviceService deviceService, bool useWordAsBit = false, DataType? dataType = null)
        {
            #region Check Arguments

            if (deviceService == null)
                throw new ArgumentNullException("deviceService");

            #endregion

            // BypassPropertyChecks lets these initial values be assigned without running property
            // rules or authorization checks on each assignment.
            using (BypassPropertyChecks)
            {
                AddressType = addressType;
                var localDeviceId = deviceService.GetLocalDeviceId();
                DeviceId = localDeviceId;
                var device = deviceService.Devices.GetValue(localDeviceId).GetConfiguration() as IHasRegisters;
                // Example: a Bit address with useWordAsBit set looks up Word registers, so the bit
                // is addressed inside a word register; every other combination looks up
                // addressType as given.
                var kind = (addressType == AddressType.Bit && useWordAsBit)
                              ? AddressType.Word
                              : addressType;
                // The first register of that kind becomes the default; if the device has none,
                // RegisterId stays null and Length falls back to 1 below.
                var firstRegister = device.GetRegisters(kind).FirstOrDefault();
                if (firstRegister != null)
                {
                    // The identity keeps the id combined with the width by AddressHelper, and also
                    // keeps the width itself.
                    RegisterId = new RegisterIdentity(
                        AddressHelper.CombineRegisterId(firstRegister.RegisterId, firstRegister.AddressWidth),
                        firstRegister.AddressWidth);
                }

                // New addresses start with a variable sub-index type, although no index address is
                // created here.
                NewSubAddressIndexType = NumberType.Variable;

                if (RegisterId.HasValue)
                {
                    var width = RegisterId.Value.AddressWidthType.GetWordCount();

                    var curDataWordCount = dataType == null ? 1 : dataType.Value.GetWordCount();

                    // Length is how many registers the data spans, by integer division of word
                    // counts. Example: with a register 1 word wide, a data type of 2 words gives 2
                    // / 1 = 2; with a register 2 words wide it gives 1; a 1-word type on a 2-word
                    // register is below the width and gives 1. Without a data type, 1 word is
                    // assumed.
                    Length = curDataWordCount < width ? 1 : curDataWordCount / width;
                }
                else
                {
                    Length = 1;
                }

                UseWordRegisterAsBit = useWordAsBit;
            }
        }

        /// <summary>
        /// Returns true only for the eight listed types and false for any other DataType value.
        /// </summary>
        public static bool IsDoubleWordType(DataType dataType)
        {
            return dataType == DataType.Int32 ||
                   dataType == DataType.UInt32 ||
                   dataType == DataType.Single ||
                   dataType == DataType.Int64 ||
                   dataType == DataType.UInt64 ||
                   dataType == DataType.Double ||
                   dataType == DataType.BCD32 ||
                   dataType == DataType.Hex32;
        }

        /// <summary>
        /// Loads a saved DTO. addressType is not stored in the DTO and must come from the caller.
        /// The DTO's own data type replaces the dataType argument before Length is worked out.
        /// </summary>
        public AddressRawData([NotNull] AddressRawDto dto, AddressType addressType, DataType? dataType = null)
        {
            #region Check Arguments

            if (dto == null)
                throw new ArgumentNullException("dto");

            #endregion

            {
                // For versions before 3, the saved length on the passed-in DTO is overwritten with
                // 1, so the caller's DTO is changed.
                if (dto.Version < 3)
                    dto.Length = 1;
            }

            using (BypassPropertyChecks)
            {
                AddressType = addressType;
                DeviceId = dto.DeviceId;
                StationNo = dto.StationNo;
                UseStationAddress = dto.UseStationAddress;
                if (dto.StationAddress != null)
                {
                    StationAddress = new AddressData(dto.StationAddress);
                }

                UseWordRegisterAsBit = dto.UseWordRegisterAsBit;

                // The register is restored only when both the id and the width were saved.
                if(dto.RegisterId.HasValue && dto.AddressWidth != null)
                {                    
                    #region Version 1 Converting

                    // Version 1 data stores the bare id, so it is combined with the width here.
                    // From version 2 on, the saved id is used as stored, matching what SaveTo
                    // writes from RegisterId.Value.Id.
                    if (dto.Version < 2)
                    {
                        // A version 1 word register used as a bit was stored with 16-bit width and
                        // is reread as a word register.
                        if (dto.UseWordRegisterAsBit && dto.AddressWidth == AddressWidthTypeDto.Word)
                        {
                            RegisterId = new RegisterIdentity(
                                AddressHelper.CombineRegisterId(dto.RegisterId.Value, AddressWidthType.Word),
                                AddressWidthType.Word);
                        }
                        else
                        {
                            RegisterId = new RegisterIdentity(
                                AddressHelper.CombineRegisterId(dto.RegisterId.Value, dto.AddressWidth.Value.FromDto()),
                                dto.AddressWidth.Value.FromDto());
                        }

                        // After the conversion the passed-in DTO is marked as version 2, which
                        // also changes the caller's object.
                        dto.Version = 2;
                    }
                    #endregion
                    else
                    {
                        RegisterId = new RegisterIdentity(dto.RegisterId.Value,dto.AddressWidth.Value.FromDto());
                    }                                          
                }

                if(dto.FomulaId!=null && dto.FormulaRegisterType!=null)
                {
                    FormulaRegisterId = new FormulaRegisterKey(dto.FomulaId.Value, dto.FormulaRegisterType.Value.FromDto());
                }

                SubAddressIndex = dto.SubAddressIndex;
                MainAddress = dto.MainAddress;
                SubAddress = dto.SubAddress;
                TagName = dto.TagName;
                NewSubAddressIndexType = dto.NewSubAddressIndexType.FromDto();
                // The index address is loaded only when the saved type is Variable; any other
                // saved value is dropped.
                if (dto.NewSubAddressIndex != null && dto.NewSubAddressIndexType == NumberTypeDto.Variable)
                {
                    NewSubAddressIndex = new AddressData(dto.NewSubAddressIndex);
                }

                DataType = dto.DataType.FromDto();
                dataType = DataType;

                // Before version 4, the length is the data type's word count and the saved length
                // is ignored; from version 4 on, the saved length is used. Example: a version 3
                // DTO whose data type counts 2 words loads with Length 2, whatever length it
                // holds.
                Length = dto.Version < 4 ? (dataType == null ? 1 : dataType.Value.GetWordCount()) : dto.Length;

                IsFilterReadOnly = dto.IsFilterReadOnly;
            }
        }

        #endregion

        #region Methods

        #region Public Methods

        #region Save

        /// <summary>
        ///   保存现有实体至数据传输对象。
        /// </summary>
        [NotNull]
        public AddressRawDto SaveTo()
        {
            // Every save writes version 4, so a DTO loaded at an older version is upgraded the
            // next time it is saved.
            var dto = new AddressRawDto
                          {
                              DeviceId = DeviceId,
                              StationNo = StationNo,
                              UseStationAddress = UseStationAddress
                          };
            if (StationAddress != null)
            {
                dto.StationAddress = StationAddress.SaveTo();
            }

            dto.UseWordRegisterAsBit = UseWordRegisterAsBit;

            // The width is written next to the id so that loading at version 2 or later can
            // rebuild the identity without combining again.
            if(RegisterId.HasValue)
            {
                dto.RegisterId = RegisterId.Value.Id;
                dto.AddressWidth = RegisterId.Value.AddressWidthType.ToDto();
            }

            if(FormulaRegisterId.HasValue)
            {
                dto.FomulaId = FormulaRegisterId.Value.Id;
                dto.FormulaRegisterType = FormulaRegisterId.Value.RegisterType.ToDto();
            }  

            dto.SubAddressIndex = SubAddressIndex;
            dto.MainAddress = MainAddress;
            dto.SubAddress = SubAddress;
            // The tag name is kept when no project is open, or when the project's device service
            // returns a port id of zero or more for this device. An address that has a tag but no
            // device id is saved without its tag.
            if (!string.IsNullOrEmpty(TagName))
            {
                var project = HmiServices.ProjectService.CurrentProject;
                if (project != null)
                {
                  if (DeviceId.HasValue)
                  {
                    if (project.Services.DeviceService.GetPortId(DeviceId.Value) >= 0)
                      dto.TagName = TagName;
                  }
                }
                else
                {
                    dto.TagName = TagName;
                }
            }
            if (NewSubAddressIndex != null)
            {
                dto.NewSubAddressIndex = NewSubAddressIndex.SaveTo();
            }
            // The index type is saved even when there is no index address.
            dto.NewSubAddressIndexType = NewSubAddressIndexType.ToDto();
            dto.Length = Length;
            dto.IsFilterReadOnly = IsFilterReadOnly;

            // When a version 4 DTO is loaded, Length and RegisterId are taken as saved, with no
            // conversion.
            dto.Version = 4;

            dto.DataType = DataType.ToDto();

            return dto;
        }

        #endregion

        #endregion

        #endregion
    }
}
