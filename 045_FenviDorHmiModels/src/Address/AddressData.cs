/*
 * Holds the settings of one HMI device address as CSLA-registered properties: register data, data
 * type, indexing, offset, label link and recipe fields. An instance is built in one of two ways:
 * the factory methods create it from a device service, or the public constructor loads it from a
 * persisted AddressDto. The constructor first upgrades older dto versions in place. SaveTo writes
 * the settings back as a version-5 dto. AddressLength, the number of registers, is derived from
 * OccupiedWord and a register width that comes from the address label, the device tag library or
 * the raw register. It is recomputed on load and whenever a matching label-change message arrives.
 * The static service fields are shared by every instance, and IsBuildStart decides whether those
 * cached services or the current project's services are used.
 */
using Csla;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.Common;
using Torvoto.Collection;
using FenviDor.Cache;
using FenviDor.Hmi.Services;
using FenviDor.Reference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Hmi.Models.Address
{
    /// <summary>
    /// Exposes IndexAddress and Raw through explicit INewAddress members, and recalculates its
    /// length when it receives a label-change message for its own label.
    /// </summary>
    [Serializable]
    public class AddressData : ReversableBusinessBase<AddressData>, INewAddress, IHandle<FenviDor.Models.HMI.AddressLabelChildChangedMessage>
    {
        public static readonly PropertyInfo<bool> IsDataTypeVisibilityProperty =
            RegisterProperty<bool>(c => c.IsDataTypeVisibility);

        public bool IsDataTypeVisibility
        {
            get { return GetProperty(IsDataTypeVisibilityProperty); }
            set { SetProperty(IsDataTypeVisibilityProperty, value); }
        }

        public static readonly PropertyInfo<AddressType> AddressTypeProperty =
            RegisterProperty<AddressType>(c => c.AddressType);

        public AddressType AddressType
        {
            get { return GetProperty(AddressTypeProperty); }
            // The setter is private, so the address type is fixed when one of the constructors
            // runs.
            private set { SetProperty(AddressTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLabelAddressProperty =
            RegisterProperty<bool>(c => c.IsLabelAddress);

        public bool IsLabelAddress
        {
            get { return GetProperty(IsLabelAddressProperty); }
            set { SetProperty(IsLabelAddressProperty, value); }
        }

        public static readonly PropertyInfo<Guid?> AddressLabelIdProperty = RegisterProperty<Guid?>(c => c.AddressLabelId);

        /// <summary>
        /// Only meaningful when IsLabelAddress is true. In that case the register width used for
        /// length calculation comes from the label with this id, not from Raw.
        /// </summary>
        public Guid? AddressLabelId
        {
            get { return GetProperty(AddressLabelIdProperty); }
            set { SetProperty(AddressLabelIdProperty, value); }
        }

        public static readonly PropertyInfo<AddressRawData> RawProperty =
            RegisterProperty<AddressRawData>(c => c.Raw, RelationshipTypes.Child);

        /// <summary>
        /// Child relationship. It can be null after loading a dto that has no Raw, so callers must
        /// null-check it.
        /// </summary>
        [CanBeNull]
        public AddressRawData Raw
        {
            get { return GetProperty(RawProperty); }
            set { SetProperty(RawProperty, value); }
        }

        public static readonly PropertyInfo<SpeedType?> SpeedProperty =
            RegisterProperty<SpeedType?>(c => c.Speed);

        public SpeedType? Speed
        {
            get { return GetProperty(SpeedProperty); }
            set { SetProperty(SpeedProperty, value); }
        }

        public static readonly PropertyInfo<int> IndexPositionProperty = RegisterProperty(c => c.IndexPosition);

        /// <summary>
        /// Loading resets this to 0 whenever UseIndex is false. SaveTo persists it only when
        /// SetIndexPosition's conditions all hold.
        /// </summary>
        public int IndexPosition
        {
            get { return GetProperty(IndexPositionProperty); }
            set { SetProperty(IndexPositionProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseIndexProperty = RegisterProperty<bool>(c => c.UseIndex);

        public bool UseIndex
        {
            get { return GetProperty(UseIndexProperty); }
            set { SetProperty(UseIndexProperty, value); }
        }

        public static readonly PropertyInfo<AddressData> IndexAddressProperty =
            RegisterProperty<AddressData>(c => c.IndexAddress);

        /// <summary>
        /// A nested address loaded recursively from the dto and saved recursively by SaveTo. It is
        /// also registered as a reference relation in InitializeReferenceRelations.
        /// </summary>
        [CanBeNull]
        public AddressData IndexAddress
        {
            get { return GetProperty(IndexAddressProperty); }
            set { SetProperty(IndexAddressProperty, value); }
        }

        public static readonly PropertyInfo<DataType?> DataTypeProperty = RegisterProperty<DataType?>(c => c.DataType);

        public DataType? DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseOffsetProperty = RegisterProperty(c => c.UseOffset);

        public bool UseOffset
        {
            get { return GetProperty(UseOffsetProperty); }
            set { SetProperty(UseOffsetProperty, value); }
        }

        public static readonly PropertyInfo<int> OffsetProperty = RegisterProperty(c => c.Offset);

        public int Offset
        {
            get { return GetProperty(OffsetProperty); }
            set { SetProperty(OffsetProperty, value); }
        }

        public static readonly PropertyInfo<string> CharInputAddressLengthProperty = RegisterProperty(c => c.CharInputAddressLength);

        /// <summary>
        /// When this string is non-empty, UpdateAddressLengthByOccupiedWord forces AddressLength to
        /// 1, whatever OccupiedWord is.
        /// </summary>
        public string CharInputAddressLength
        {
            get { return GetProperty(CharInputAddressLengthProperty); }
            set { SetProperty(CharInputAddressLengthProperty, value); }
        }

        public static readonly PropertyInfo<int> CharInputWordCountProperty = RegisterProperty(c => c.CharInputWordCount);

        public int CharInputWordCount
        {
            get { return GetProperty(CharInputWordCountProperty); }
            set { SetProperty(CharInputWordCountProperty, value); }
        }

        public static readonly PropertyInfo<int> AddressLengthProperty =
            RegisterProperty<int>(c => c.AddressLength);

        /// <summary>
        /// The number of registers the address spans. UpdateAddressLengthByOccupiedWord derives it
        /// from OccupiedWord and the register width, so a value set directly can be replaced on the
        /// next recalculation.
        /// </summary>
        public int AddressLength
        {
            get { return GetProperty(AddressLengthProperty); }
            set
            {
                SetProperty(AddressLengthProperty, value);
            }
        }

        public static readonly PropertyInfo<int> OccupiedWordProperty =
            RegisterProperty<int>(c => c.OccupiedWord);

        /// <summary>
        /// The number of words the value occupies. Loading never leaves it at 0: a zero in the dto
        /// falls back to AddressLength.
        /// </summary>
        public int OccupiedWord
        {
            get { return GetProperty(OccupiedWordProperty); }
            set
            {
                SetProperty(OccupiedWordProperty, value);
            }
        }

        /// <summary>
        /// Sets AddressLength directly, without touching OccupiedWord. A later load or label
        /// message recomputes it from OccupiedWord.
        /// </summary>
        public void SetAddressLength(int length)
        {
            AddressLength = length;
        }

        INewAddress INewAddress.IndexAddress => IndexAddress;
        
        IAddressRawData INewAddress.Raw => Raw;

        public static readonly PropertyInfo<bool> VisIsNumericCharProperty = RegisterProperty(c => c.VisIsNumericChar);

        public bool VisIsNumericChar
        {
            get
            {
                return GetProperty(VisIsNumericCharProperty);
            }
            set
            {
                SetProperty(VisIsNumericCharProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> IsFormulaVisibilitProperty = RegisterProperty(c => c.IsFormulaIsVisibilit);

        public bool IsFormulaIsVisibilit { get { return GetProperty(IsFormulaVisibilitProperty); } set { SetProperty(IsFormulaVisibilitProperty, value); } }

        public static readonly PropertyInfo<bool> IsFormulaProperty = RegisterProperty(c => c.IsFormula);

        public bool IsFormula { get { return GetProperty(IsFormulaProperty); } set { SetProperty(IsFormulaProperty, value); } }

        public static readonly PropertyInfo<Guid> RecipeIdProperty =
            RegisterProperty(c => c.RecipeId);

        public Guid RecipeId
        {
            get { return GetProperty(RecipeIdProperty); }
            set { SetProperty(RecipeIdProperty, value); }
        }

        public static readonly PropertyInfo<string> UnionKeyProperty =
            RegisterProperty(c => c.UnionKey);

        public string UnionKey
        {
            get { return GetProperty(UnionKeyProperty); }
            set { SetProperty(UnionKeyProperty, value); }
        }

        public static readonly PropertyInfo<string> RecipeAddressProperty = RegisterProperty(c => c.RecipeAddress);

        public string RecipeAddress { get { return GetProperty(RecipeAddressProperty); } set { SetProperty(RecipeAddressProperty, value); } }

        public static readonly PropertyInfo<Guid> RecipeDataIdProperty =
            RegisterProperty(c => c.RecipeDataId);

        public Guid RecipeDataId
        {
            get { return GetProperty(RecipeDataIdProperty); }
            set { SetProperty(RecipeDataIdProperty, value); }
        }

        public static readonly PropertyInfo<string> RecipePathProperty = RegisterProperty(c => c.RecipePath);

        public string RecipePath { get { return GetProperty(RecipePathProperty); } set { SetProperty(RecipePathProperty, value); } }

        public static readonly PropertyInfo<int> WordOffsetProperty = RegisterProperty(c => c.WordOffset);

        public int WordOffset
        {
            get { return GetProperty(WordOffsetProperty); }
            set { SetProperty(WordOffsetProperty, value); }
        }
        public static readonly PropertyInfo<bool> UseTagByteReferenceProperty =
            RegisterProperty<bool>(c => c.UseTagByteReference);

        public bool UseTagByteReference
        {
            get { return GetProperty(UseTagByteReferenceProperty); }
            set { SetProperty(UseTagByteReferenceProperty, value); }
        }
        private AddressData()
        { }
        /// <summary>
        /// Bit address with no data type. OccupiedWord resolves to 1, and the data-type selector is
        /// hidden.
        /// </summary>
        [NotNull]
        public static AddressData CreateBit([NotNull]IDeviceService deviceService)
        {
            return new AddressData(AddressType.Bit, deviceService, null, 0, false);
        }
        /// <summary>
        /// Bit-typed address whose raw data is created with the flag set to true. OccupiedWord and
        /// AddressLength are left at their default 0.
        /// </summary>
        [NotNull]
        public static AddressData CreateWordAsBit([NotNull]IDeviceService deviceService)
        {
            return new AddressData(deviceService);
        }
        /// <summary>
        /// OccupiedWord comes from the data type's word count, and AddressLength from that count
        /// divided by the register width.
        /// </summary>
        [NotNull]
        public static AddressData CreateWord([NotNull]IDeviceService deviceService, DataType dataType, bool IsDataTypeVisibility=true)
        {
            return new AddressData(AddressType.Word, deviceService, dataType, 0, IsDataTypeVisibility);
        }
        /// <summary>
        /// No data type is given, so the given occupiedWord is used. Zero or a negative value
        /// becomes 1.
        /// </summary>
        public static AddressData CreateWord([NotNull] IDeviceService deviceService, int occupiedWord, bool IsDataTypeVisibility = true)
        {
            return new AddressData(AddressType.Word, deviceService, null, occupiedWord, IsDataTypeVisibility);
        }

        /// <summary>
        /// Upgrades the passed dto in place before reading it, so the caller's dto is modified.
        /// Each version step applies in turn to any older dto, and a dto already at version 5 skips
        /// all of them.
        /// </summary>
        public AddressData([NotNull] AddressDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            //对已存在的不支持的类型进行转换
            if (dto.Version < 2)
            {
                // Before version 2, numeric data types stored on a word-width register with length
                // 1 had their length doubled. For example, an Int32 on a word register with
                // Raw.Length 1 becomes Raw.Length 2. Other data types and other lengths are left
                // unchanged.
                if (dto.DataType != null)
                {
                    switch (dto.DataType.Value)
                    {
                        case FenviDor.Models.HMI.DataTypeDto.Hex16:
                        case FenviDor.Models.HMI.DataTypeDto.Hex32:
                        case FenviDor.Models.HMI.DataTypeDto.Int16:
                        case FenviDor.Models.HMI.DataTypeDto.Int32:
                        case FenviDor.Models.HMI.DataTypeDto.Single:
                        case FenviDor.Models.HMI.DataTypeDto.UInt16:
                        case FenviDor.Models.HMI.DataTypeDto.UInt32:
                            if (dto.Raw?.RegisterId != null)
                            {
                                if (dto.Raw.RegisterId.Value.GetAddressWidthType() == AddressWidthType.Word
                                    && dto.Raw.Length == 1)
                                {
                                    dto.Raw.Length *= 2;
                                }
                            }
                            break;
                    }
                }
            }
            // Before version 3, a non-label address took its AddressLength from Raw.Length. That
            // includes any length doubled by the version-2 step just above.
            if (dto.Version < 3 && dto.Raw != null && !dto.IsLabelAddress)
            {
                dto.AddressLength = dto.Raw.Length;
            }

            // Before version 4, OccupiedWord is computed as AddressLength times the words per
            // register: 2 for a DWord register, otherwise 1. For example, AddressLength 3 on a
            // DWord register gives OccupiedWord 6.
            if (dto.Version < 4)
            {
                var wordCount = 1;
                if (dto.IsLabelAddress)
                {
                    if (dto.AddressLabelId == null || dto.AddressLabelId.Value.IsEmpty())
                    {
                        wordCount = 1;
                    }
                    else
                    {
                        // With no open project, or with no label found for this id, the result is
                        // null and wordCount stays 1.
                        var addressLabel = HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService.Labels.TryGetValue(dto.AddressLabelId.Value);
                        if (addressLabel != null)
                        {
                            wordCount = addressLabel.Address.RegisterId.GetAddressWidthType() == AddressWidthType.DWord ? 2 : 1;
                        }
                    }
                }
                else
                {
                    if (dto.Raw == null || dto.Raw.RegisterId == null)
                    {
                        wordCount = 1;
                    }
                    else
                    {
                        wordCount = dto.Raw.RegisterId.Value.GetAddressWidthType() == AddressWidthType.DWord ? 2 : 1;
                    }
                }
                dto.OccupiedWord = dto.AddressLength * wordCount;
            }

            // Assignments inside this block skip CSLA rule checks, so loading does not run
            // validation or business rules for each property.
            using (BypassPropertyChecks)
            {
                AddressType = dto.AddressType.FromDto();
                IsLabelAddress = dto.IsLabelAddress;
                AddressLabelId = dto.AddressLabelId;
                if (dto.Raw != null)
                {
                    // Raw is built with this address's type and the dto's data type, which is
                    // converted when present.
                    Raw = (dto.DataType == null ?
                        new AddressRawData(dto.Raw, AddressType, null) :
                        new AddressRawData(dto.Raw, AddressType, dto.DataType.Value.FromDto()));
                    Raw.NewSubAddressIndexType = dto.Raw.NewSubAddressIndexType.FromDto();
                    if (dto.Raw.NewSubAddressIndex != null)
                    {
                        // The sub-address index is itself an AddressData, so this constructor runs
                        // recursively for it, including its version upgrades.
                        Raw.NewSubAddressIndex = new AddressData(dto.Raw.NewSubAddressIndex);
                    }
                }

                Speed = dto.Speed == null ? null : dto.Speed.Value.FromDto();
                UseIndex = dto.UseIndex;
                IndexPosition = dto.UseIndex ? dto.IndexPosition : 0;
                if (dto.IndexAddress != null)
                {
                    IndexAddress = new AddressData(dto.IndexAddress);
                }
                DataType = dto.DataType == null ? null : dto.DataType.Value.FromDto();
                UseOffset = dto.UseOffset;
                Offset = dto.Offset;
                // A zero length loads as 1. A zero OccupiedWord then falls back to that
                // AddressLength, so both values end up at least 1.
                AddressLength = dto.AddressLength == 0 ? 1 : dto.AddressLength;
                OccupiedWord = dto.OccupiedWord == 0 ? AddressLength : dto.OccupiedWord;
                IsDataTypeVisibility = dto.IsDataTypeVisibility;
                CharInputAddressLength = dto.CharInputAddressLength;
                CharInputWordCount = dto.CharInputWordCount;
                VisIsNumericChar = dto.VisIsNumericChar;

                // Recomputes AddressLength from OccupiedWord using the current register width.
                // When a project is open and the width resolves, this replaces the AddressLength
                // value loaded just above.
                UpdateAddressLengthByOccupiedWord();

                // Only dtos older than version 5 take their data type from the tag's register
                // default. Newer dtos keep the stored DataType.
                if(dto.Version < 5)
                {
                    SyncTagAddressDataType();
                }

                IsDataTypeVisibility = dto.IsDataTypeVisibility;
                CharInputAddressLength = dto.CharInputAddressLength;
                CharInputWordCount = dto.CharInputWordCount;
                VisIsNumericChar = dto.VisIsNumericChar;

                IsFormula = dto.IsFormula;
                RecipeId = dto.RecipeId;
                IsFormulaIsVisibilit = dto.IsFormulaIsVisibilit;
                UnionKey = dto.UnionKey;
                RecipeAddress = dto.RecipeAddress;
                RecipeDataId = dto.RecipeDataId;
                RecipePath = dto.RecipePath;
                WordOffset = dto.WordOffset;
                UseTagByteReference = dto.UseTagByteReference;
            }
        }

        /// <summary>
        /// For a tag-based device, looks up the register info whose Name equals the tag's data type
        /// and adopts that register's default data type. The method returns without changes when
        /// there is no project, device service, device id, tag library or matching register.
        /// </summary>
        private void SyncTagAddressDataType()
        {
            if (HmiServices.ProjectService.CurrentProject == null)
                return;

            // Static service fields are filled once from the current project and then reused by
            // every instance.
            if (deviceServiceObj == null)
                deviceServiceObj = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            if (deviceServiceObj == null)
                return;

            int? deviceId = null;
            // The device id is read from the "BuildPLCAllInfos" cache, keyed by Raw.DeviceId as a
            // string. On a cache miss, or when that cache is absent, the device's core infos are
            // searched for a matching Id.
            if (Cache.CacheManager.Instance.GetCache("BuildPLCAllInfos") is FenviDor.Cache.CacheObject<Dictionary<string, int?>> plcCache)
            {
                var cache = plcCache.GetCacheObject();
                var key = Raw?.DeviceId.ToString();
                if (cache != null && !string.IsNullOrEmpty(key) && cache.ContainsKey(key))
                {
                    deviceId = cache[key];
                }
                else
                {
                    deviceId = deviceServiceObj.GetDeviceCoreInfos()?.FirstOrDefault(t => t.Id == Raw?.DeviceId)?.DeviceId;
                }
            }
            else
            {
                deviceId = deviceServiceObj.GetDeviceCoreInfos()?.FirstOrDefault(t => t.Id == Raw?.DeviceId)?.DeviceId;
            }
            if (deviceId == null)
                return;
            if (deviceTagLibraryServiceObj == null)
                deviceTagLibraryServiceObj = HmiServices.ProjectService.CurrentProject?.Services.DeviceTagLibraryService;
            if (deviceTagLibraryServiceObj == null)
                return;

            //加载变量关联的寄存器地址
            if (deviceTagLibraryServiceObj.IsTagDevice(deviceId.Value))
            {
                // The tag's data type name is matched against register info names, which links a
                // tag to its register configuration.
                var tagDataType = deviceTagLibraryServiceObj.GetDataType(Raw?.TagName, deviceId.Value);
                var regInfo = deviceServiceObj.GetRegInfosByDeviceId(deviceId.Value).FirstOrDefault(t => t.Name.Equals(tagDataType));
                if (regInfo == null)
                    return;
                this.DataType = regInfo.DefaultDataType;
            }
        }

        /// <summary>
        /// Shared by the factory methods. A null dataType is stored as the enum's default value
        /// rather than null. AddressLength is OccupiedWord divided by the register's word count,
        /// with a minimum of 1, and the division truncates. For example, OccupiedWord 4 on a 2-word
        /// register gives 2, OccupiedWord 3 gives 1, and OccupiedWord 1 gives 1.
        /// </summary>
        private AddressData(AddressType addressType, [NotNull] IDeviceService deviceService, DataType? dataType, int occupiedWord = 0, bool IsDataTypeVis =true)
        {
            using (BypassPropertyChecks)
            {
                AddressType = addressType;
                DataType = dataType == null ? default(DataType) : dataType;
                Raw = new AddressRawData(AddressType, deviceService, false, dataType);
                OccupiedWord = dataType != null ? dataType.Value.GetWordCount() : occupiedWord > 0 ? occupiedWord : 1;
                if (Raw.RegisterId != null)
                {
                    var wordCount = Raw.RegisterId.Value.AddressWidthType.GetWordCount();
                    AddressLength = OccupiedWord < wordCount ? 1 : OccupiedWord / wordCount;
                }
                else
                {
                    // Without a register, each occupied word counts as one unit of length.
                    AddressLength = OccupiedWord;
                }
                IsDataTypeVisibility = IsDataTypeVis;
            }
        }

        /// <summary>
        /// Sets only the type, a null data type and the raw data. Length and word count stay at 0.
        /// </summary>
        private AddressData([NotNull] IDeviceService deviceService)
        {
            using (BypassPropertyChecks)
            {
                AddressType = AddressType.Bit;
                DataType = null;
                Raw = new AddressRawData(AddressType, deviceService, true, null);
            }
        }

        /// <summary>
        /// Produces a dto with Version 5, so loading it again skips every migration step in the dto
        /// constructor.
        /// </summary>
        [NotNull]
        public AddressDto SaveTo()
        {
            var addressDto = new AddressDto
            {
                AddressType = AddressType.ToDto(),
                IsLabelAddress = IsLabelAddress,
                AddressLabelId = AddressLabelId,
                AddressLength = AddressLength,
                OccupiedWord = OccupiedWord,
            };
            if (Raw != null)
            {
                addressDto.Raw = Raw.SaveTo();
            }

            addressDto.Speed = Speed == null ? null : Speed.Value.ToDto();
            addressDto.UseIndex = UseIndex;
            // The index address is saved recursively, and null stays null.
            addressDto.IndexAddress = IndexAddress?.SaveTo();
            addressDto.DataType = DataType == null ? null : DataType.Value.ToDto();
            addressDto.UseOffset = UseOffset;
            addressDto.Offset = Offset;
            addressDto.Version = 5;
            addressDto.IsDataTypeVisibility = IsDataTypeVisibility;
            addressDto.CharInputAddressLength = CharInputAddressLength;
            addressDto.CharInputWordCount = CharInputWordCount;
            addressDto.VisIsNumericChar = VisIsNumericChar;
            addressDto.IsFormula = IsFormula;
            addressDto.RecipeId = RecipeId;
            addressDto.IsFormulaIsVisibilit = IsFormulaIsVisibilit;
            addressDto.UnionKey = UnionKey;
            addressDto.RecipeAddress = RecipeAddress;
            addressDto.RecipeDataId = RecipeDataId;
            // Decides whether IndexPosition is persisted. It must run after Raw and UseIndex are
            // set on the dto, because it reads them from there.
            SetIndexPosition(addressDto);
            addressDto.RecipePath = RecipePath;
            addressDto.WordOffset = WordOffset;
            addressDto.UseTagByteReference = UseTagByteReference;

            return addressDto;
        }

        /// <summary>
        /// Adds IndexAddress as a NewAddress reference on top of the base class's relations.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(IndexAddressProperty, Hmi.Reference.ReferenceTypes.NewAddress));
        }

        /// <summary>
        /// 数据类型型变化，次性地址长度可能会变化
        /// </summary>
        public void Handle(FenviDor.Models.HMI.AddressLabelChildChangedMessage message)
        {
            // A null message, or one for a different label id, is ignored. Only addresses linked
            // to the changed label recompute their length.
            if(message != null)
            {
                if(AddressLabelId == message.AddressLabelID)
                {
                    UpdateAddressLengthByOccupiedWord();
                }
            }
        }

        /// <summary>
        /// These static fields are shared across all AddressData instances. They are filled lazily
        /// from the current project and not cleared here. When IsBuildStart is true they are used
        /// in place of the current project's services.
        /// </summary>
        public static IDeviceService deviceServiceObj = null;
        public static IDeviceTagLibraryService deviceTagLibraryServiceObj = null;
        public static IAddressLabelService addressLabelServiceObj = null;
        public static IVariableTagLibraryService variableTagLibraryServiceObj = null;
        public static bool IsBuildStart = false;
        /// <summary>
        /// First resolves the register width. For a label address it uses the label's register,
        /// defaulting to Word when no label is found. For a tag device it uses the register named
        /// by the tag's data type, and the variable-tag library's type is used when the device is a
        /// variable-tag device. Otherwise it uses Raw's register, or Bit when there is no register.
        /// It then converts OccupiedWord into a register count.
        /// </summary>
        private void UpdateAddressLengthByOccupiedWord()
        {
            if (HmiServices.ProjectService.CurrentProject == null)
                return;

            if (deviceServiceObj == null)
                deviceServiceObj = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            if (deviceServiceObj == null)
                return;
            if (deviceTagLibraryServiceObj == null)
                deviceTagLibraryServiceObj = HmiServices.ProjectService.CurrentProject?.Services.DeviceTagLibraryService;
            if (addressLabelServiceObj == null)
                addressLabelServiceObj = HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService;
            if (variableTagLibraryServiceObj == null)
                variableTagLibraryServiceObj = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService;

            var occupyLength = AddressWidthType.Word;
            var wordCount = 0;
            if (IsLabelAddress)
            {
                if (AddressLabelId != null && !AddressLabelId.Value.IsEmpty())
                {
                    // With IsBuildStart set, the cached label service is used instead of the
                    // project's current one.
                    var addressLable = (IsBuildStart ? addressLabelServiceObj : HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService).Labels.TryGetValue(AddressLabelId.Value);
                    if (addressLable != null)
                        occupyLength = addressLable.Address.RegisterId.GetAddressWidthType();

                }
            }
            else
            {
                var tmpVariableTagLibraryService = (IsBuildStart ? variableTagLibraryServiceObj : HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService);
                var tmpDeviceTagLibraryService = (IsBuildStart ? deviceTagLibraryServiceObj : HmiServices.ProjectService.CurrentProject?.Services.DeviceTagLibraryService);
                var tmpDeviceService = (IsBuildStart ? deviceServiceObj : HmiServices.ProjectService.CurrentProject?.Services.DeviceService);
                // Returns without changing AddressLength when Raw, its device id or a required
                // service is missing.
                if (Raw == null || Raw.DeviceId == null || tmpDeviceTagLibraryService == null || tmpDeviceService == null)
                    return;
                int? plcid = null;
                // The PLC id comes from the "BuildPLCCoreInfos" cache when it holds the device id
                // as a key. Otherwise it comes from the device service.
                if (Cache.CacheManager.Instance.GetCache("BuildPLCCoreInfos") is FenviDor.Cache.CacheObject<Dictionary<string, int?>> plcCache)
                {
                    var cache = plcCache.GetCacheObject();
                    if (cache != null && cache.ContainsKey(Raw.DeviceId.Value.ToString()))
                    {
                        plcid = cache[Raw.DeviceId.Value.ToString()];
                    }
                    else
                    {
                        plcid = tmpDeviceService.GetPLCIdByDeviceId(Raw.DeviceId.Value);
                    }
                }
                else
                {
                    plcid = tmpDeviceService.GetPLCIdByDeviceId(Raw.DeviceId.Value);
                }
                if (plcid != null && tmpDeviceTagLibraryService.IsTagDevice(plcid.Value))
                {
                    var tagDataType = tmpDeviceTagLibraryService.GetDataType(Raw?.TagName, plcid.Value);

                    if (tmpVariableTagLibraryService.IsVariableTagDevice(plcid.Value))
                        tagDataType = tmpVariableTagLibraryService.GetTagDataTypeByTagName(Raw?.TagName, Raw.DeviceId.Value);

                    //获取寄存器配置
                    var regInfo = tmpDeviceService.GetRegInfosByDeviceId(plcid.Value).FirstOrDefault(t=>t.Name.Equals(tagDataType));
                    if (regInfo == null)
                        return;
                    // The width is that of the register whose configuration matches the tag's data
                    // type, not Raw's own register.
                    occupyLength = regInfo.AddressWidth;
                }
                else
                {
                    // A non-tag device with no register falls back to Bit, which makes
                    // AddressLength equal to OccupiedWord below.
                    occupyLength = Raw?.RegisterId?.AddressWidthType ?? AddressWidthType.Bit;
                }
            }
            // Bit-width registers, and word registers used as bits, count one unit per occupied
            // word.
            if (occupyLength == AddressWidthType.Bit || (Raw?.UseWordRegisterAsBit ?? false) /*only occupy bits*/)
            {
                AddressLength = OccupiedWord;
                return;
            }

            wordCount = occupyLength.GetWordCount();

            if (string.IsNullOrEmpty(CharInputAddressLength))
            {
                // Rounds up. For example, OccupiedWord 5 with a 2-word register gives 5 / 2 + 1 =
                // 3, and OccupiedWord 4 gives 2.
                AddressLength = OccupiedWord % wordCount == 0 ? OccupiedWord / wordCount : OccupiedWord / wordCount + 1;
            }
            else
            {
                // A set character-input length always makes the address span a single register.
                AddressLength = 1;
            }
        }

        private void SetIndexPosition(AddressDto addressDto)
        {
            // The position defaults to 0. A nonzero position is written only if the index is
            // enabled, a tag name exists, the project is open, the device has a port id above 0
            // and the variable tag is found by name.
            addressDto.IndexPosition = 0;
            // addressDto.Raw may be null here, for example on a label address, and then the
            // position stays 0.
            if (IndexPosition > 0 && addressDto.UseIndex && !string.IsNullOrEmpty(addressDto.Raw?.TagName))
            {
                var hmiProject = HmiServices.ProjectService.CurrentProject;
                if (hmiProject != null)
                {
                    if (addressDto.Raw.DeviceId != null &&
                        hmiProject.Services.DeviceService.GetPortId(addressDto.Raw.DeviceId.Value) > 0 &&
                        hmiProject.Services.VariableTagLibraryService.GetVariableTagByName(addressDto.Raw.TagName,
                            addressDto.Raw.DeviceId.Value) != null)
                    {
                        addressDto.IndexPosition = IndexPosition;
                    }
                }
            }
        }
    }
}
