namespace FenviDor.Models.HMI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Text;
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using System.Collections.ObjectModel;
    using Reference;
    using Torvoto.Core;
    using Torvoto.Services;
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.Models.Address;
    using Services.Fs;
    using FenviDor.Models.HMI.Address;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Model;
    using FenviDor.Hmi.DeviceTag;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.FormulaLibrary;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.Reference;
    using FenviDor.Locating;

    [Serializable]
    public partial class AddressInfo : XmlModelBase<AddressInfo>, IEquatable<AddressInfo>, IHandle<AddressLabelNameChangedMessage>, IHandle<AddressLabelChildChangedMessage>, ILocationDescriptor, IAddressInfo, IWritableAddress, IAddress, IHasRegister
    {
        /// <summary>
        /// Holds the DeviceId saved when the AddressLabelId rule first applies a label. Guid.Empty
        /// here means no snapshot is held: the rule takes a new snapshot into the Backup*
        /// properties only while this is empty, and restores them only while it is not. Being
        /// NonSerialized, a deserialized instance starts with no snapshot.
        /// </summary>
        [NonSerialized]
        private Guid _backupDeviceId; //用于AdressLabelid是，回退地址关联设备用,不会序列化

        /// <summary>
        /// Bounds the StationNO setter accepts. They start at the full int range so any station is
        /// taken until the DeviceId rule copies MinStation and MaxStation from the resolved device.
        /// They are not written by Save, and they keep the last device's values when no device info
        /// resolves.
        /// </summary>
        private int _minStation = int.MinValue;
        private int _maxStation = int.MaxValue;
        [NonSerialized]
        [NotUndoable]
        private AddressDeviceInfo _localDeviceInfo;
        [NonSerialized]
        [NotUndoable]
        private ObservableCollection<RegisterInfo> _registerCollection;
        [NonSerialized]
        [NotUndoable]
        private ObservableCollection<int> _wordCountCollection;
        private bool _showRecipeDevice = true;

        private const string ISTAGCHANGE = "ISTAGCHANGE";

        /// <summary>
        /// Every public property backed by a PropertyInfo goes through CSLA: GetProperty returns
        /// the type's default when CanReadProperty refuses, and SetProperty checks CanWriteProperty
        /// before running the rules from AddBusinessRules and PropertyHasChanged, while
        /// ReadProperty and LoadProperty skip those steps. Inside a BypassPropertyChecks block the
        /// read and write checks are skipped.
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);

        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// The value 1 locks DeviceId: CanWriteProperty refuses DeviceId writes then, before it
        /// even looks at IsLabelAddress. No other value has a meaning in this class, and neither
        /// the DTO loaders nor Save copy it.
        /// </summary>
        public static readonly PropertyInfo<int> DeviceIsEnableProperty = RegisterProperty<int>(c => c.DeviceIsEnable);
        public int DeviceIsEnable
        {
            get { return GetProperty(DeviceIsEnableProperty); }
            set { SetProperty(DeviceIsEnableProperty, value); }
        }

        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);

        public AddressType AddressType
        {
            get { return GetProperty(AddressTypeProperty); }
            set { SetProperty(AddressTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLabelAddressProperty = RegisterProperty<bool>(c => c.IsLabelAddress);

        public bool IsLabelAddress
        {
            get { return GetProperty(IsLabelAddressProperty); }
            set { SetProperty(IsLabelAddressProperty, value); }
        }

        public static readonly PropertyInfo<Guid> AddressLabelIdProperty = RegisterProperty<Guid>(c => c.AddressLabelId);

        public Guid AddressLabelId
        {
            get { return GetProperty(AddressLabelIdProperty); }
            set { SetProperty(AddressLabelIdProperty, value); }
        }

        public static readonly PropertyInfo<Guid> DeviceIdProperty = RegisterProperty<Guid>(c => c.DeviceId);

        public Guid DeviceId
        {
            get { return GetProperty(DeviceIdProperty); }
            set { SetProperty(DeviceIdProperty, value); }
        }

        /// <summary>
        /// Writes DeviceId with LoadProperty, so no write check and no rules run and
        /// PropertyHasChanged is not called; the Abbreviation, station and Register are therefore
        /// not refreshed, and a caller that needs them must run CheckRules or the Update methods
        /// itself.
        /// </summary>
        public void UpdateDeviceId(Guid newDeviceId)
        {
            LoadProperty(DeviceIdProperty, newDeviceId);
        }

        public bool IsRecipeDevice
        {
            // True exactly when DeviceId equals AddressModel.RecipeDeviceId. Recipe addresses are
            // keyed by FormulaRegisterId instead of RegisterId in equality, register lookup and
            // the formula rule.
            get { return DeviceId == AddressModel.RecipeDeviceId; }
        }

        public bool IsTagDevice
        {
            get
            {
                // Resolves the PLC behind DeviceId in the current project on every read. With no
                // project the null-conditional chain yields null and the property is false, as it
                // is for a device with no PLC id.
                var plcId = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetPLCIdByDeviceId(DeviceId);
                if (plcId.HasValue)
                {
                    return HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.IsTagDevice(plcId.Value);
                }

                return false;
            }
        }
        /// <summary>
        /// Shared by every instance and overwritten on each RefreshIsVariableTagDevice call, so
        /// they hold whatever services the most recent call on any address found.
        /// </summary>
        public static IDeviceService deviceServiceObj = null;
        public static IVariableTagLibraryService variableTagLibraryServiceObj = null;
        /// <summary>
        /// Stored flag recomputed by RefreshIsVariableTagDevice after loads and DeviceId changes;
        /// RefreshTagInfo and IsVariableTagDeviceAndTagIsArray recompute it before use rather than
        /// reading the stored value.
        /// </summary>
        public static readonly PropertyInfo<bool> IsVariableTagDeviceProperty = RegisterProperty<bool>(c => c.IsVariableTagDevice);

        public bool IsVariableTagDevice
        {
            get { return GetProperty(IsVariableTagDeviceProperty); }
            set { SetProperty(IsVariableTagDeviceProperty, value); }
        }

        /// <summary>
        /// 是否标签字设备并且标签是数组
        /// </summary>
        public bool IsVariableTagDeviceAndTagIsArray
        {
            get
            {
                // Reading this property recomputes and writes IsVariableTagDevice as a side
                // effect, then looks the tag up by TagName on DeviceId; an unknown tag or no
                // project gives false.
                if (RefreshIsVariableTagDevice())
                {
                    //获取变量标签设备里的标签
                    var tempTag = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService.GetVariableTagByName(TagName, DeviceId);
                    if (tempTag != null && tempTag.IsArray)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public static readonly PropertyInfo<int> StationNOProperty = RegisterProperty<int>(c => c.StationNO);

        public int StationNO
        {
            get { return GetProperty(StationNOProperty); }
            set
            {
                // Values outside [_minStation, _maxStation] are dropped with no error and no
                // notification. Example: with a device range of 1 to 31, assigning 0 or 40 leaves
                // StationNO unchanged while 5 is stored. Check-bypassing loads still pass through
                // this test because it sits in the setter itself.
                if (_minStation <= value && value <= _maxStation)
                {
                    SetProperty(StationNOProperty, value);
                }
            }
        }

        /// <summary>
        /// IAddress exposes the station read-only; the IWritableAddress version below writes
        /// through the range-checked setter.
        /// </summary>
        int IAddress.StationNo
        {
            get { return StationNO; }
        }

        int IWritableAddress.StationNo
        {
            get { return StationNO; }
            set { StationNO = value; }
        }

        public static readonly PropertyInfo<bool> UseStationReferenceProperty = RegisterProperty<bool>(c => c.UseStationReference);

        public bool UseStationReference
        {
            get { return GetProperty(UseStationReferenceProperty); }
            set { SetProperty(UseStationReferenceProperty, value); }
        }

        /// <summary>
        /// Nested address whose value gives the station when UseStationReference is on. The
        /// StationAddress rule requires it only then, and ValueEquals compares it only when both
        /// sides use a station reference.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> StationAddressProperty = RegisterProperty<AddressInfo>(c => c.StationAddress);

        public AddressInfo StationAddress
        {
            get { return GetProperty(StationAddressProperty); }
            set { SetProperty(StationAddressProperty, value); }
        }

        IAddressInfo IAddressInfo.StationAddress
        {
            get { return StationAddress; }
        }

        /// <summary>
        /// Only meaningful for bit addresses, since CanReadProperty shows it only when AddressType
        /// is Bit. When on, the bit is addressed inside a word register: the word register list is
        /// used and the text gets the ".B" marker and a sub-address.
        /// </summary>
        public static readonly PropertyInfo<bool> UseByteReferenceProperty = RegisterProperty<bool>(c => c.UseByteReference);

        public bool UseByteReference
        {
            get { return GetProperty(UseByteReferenceProperty); }
            set { SetProperty(UseByteReferenceProperty, value); }
        }

        /// <summary>
        /// Identifier carrying both the register and its width: GetRegister splits it with
        /// AddressHelper.GetRealRegisterId and RegisterInfo.GetAddressWidthType, and RefreshTagInfo
        /// builds it with AddressHelper.CombineRegisterId. Recipe addresses use FormulaRegisterId
        /// instead.
        /// </summary>
        public static readonly PropertyInfo<uint> RegisterIdProperty = RegisterProperty<uint>(c => c.RegisterId);

        public uint RegisterId
        {
            get { return GetProperty(RegisterIdProperty); }
            set { SetProperty(RegisterIdProperty, value); }
        }

        public static readonly PropertyInfo<FormulaRegisterKey> FormulaRegisterIdProperty = RegisterProperty<FormulaRegisterKey>(c => c.FormulaRegisterId);

        public FormulaRegisterKey FormulaRegisterId
        {
            get { return GetProperty(FormulaRegisterIdProperty); }
            set { SetProperty(FormulaRegisterIdProperty, value); }
        }

        /// <summary>
        /// Constant sub-index, used when the register has a sub-index and NewSubAddressIndexType is
        /// Constant; with Variable the nested NewSubAddressIndex address supplies it.
        /// </summary>
        public static readonly PropertyInfo<uint> SubAddressIndexProperty = RegisterProperty<uint>(c => c.SubAddressIndex);

        public uint SubAddressIndex
        {
            get { return GetProperty(SubAddressIndexProperty); }
            set { SetProperty(SubAddressIndexProperty, value); }
        }

        /// <summary>
        /// Main address number in the register; its text uses the register's radix through
        /// AddressHelper.GetAddressHexValue, and GetNextAddress and GetRegAbbreviation step it for
        /// consecutive elements.
        /// </summary>
        public static readonly PropertyInfo<uint> MainAddressProperty = RegisterProperty<uint>(c => c.MainAddress);

        public uint MainAddress
        {
            get { return GetProperty(MainAddressProperty); }
            set { SetProperty(MainAddressProperty, value); }
        }

        public static readonly PropertyInfo<uint> SubAddressProperty = RegisterProperty<uint>(c => c.SubAddress);

        public uint SubAddress
        {
            get { return GetProperty(SubAddressProperty); }
            set
            {
                // Assigning the value the getter already returns does nothing, so no write check
                // is made and no rules run for it.
                if (value == SubAddress)
                {
                    return;
                }
                SetProperty(SubAddressProperty, value);
            }
        }

        public static readonly PropertyInfo<int> BitCountProperty = RegisterProperty<int>(c => c.BitCount);

        public int BitCount
        {
            // ReadProperty skips CanReadProperty, so this getter returns the stored value even
            // while the field is hidden in the editor.
            get { return ReadProperty(BitCountProperty); }
            set { SetProperty(BitCountProperty, value); }
        }

        public static readonly PropertyInfo<int> WordCountProperty = RegisterProperty<int>(c => c.WordCount);

        public int WordCount
        {
            // Read without the read check, like BitCount: the word-count arithmetic in
            // GetRegAbbreviation and GetNextAddress sees the stored count even when
            // CanReadProperty hides WordCount.
            get { return ReadProperty(WordCountProperty); }
            set { SetProperty(WordCountProperty, value); }
        }

        public static readonly PropertyInfo<SpeedType> SpeedProperty = RegisterProperty<SpeedType>(c => c.Speed);

        public SpeedType Speed
        {
            get { return GetProperty(SpeedProperty); }
            set { SetProperty(SpeedProperty, value); }
        }

        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);

        public DataType DataType
        {
            // Read without the read check so register and word-count calculations see the stored
            // data type on bit addresses too, where CanReadProperty hides DataType.
            get { return ReadProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsCombinedBitsProperty = RegisterProperty<bool>(c => c.IsCombinedBits);

        public bool IsCombinedBits
        {
            get { return GetProperty(IsCombinedBitsProperty); }
            set { SetProperty(IsCombinedBitsProperty, value); }
        }

        public static readonly PropertyInfo<int> CombinedBitsCountProperty = RegisterProperty<int>(c => c.CombinedBitsCount);

        public int CombinedBitsCount
        {
            get { return GetProperty(CombinedBitsCountProperty); }
            set { SetProperty(CombinedBitsCountProperty, value); }
        }

        public static readonly PropertyInfo<MultiBitCombineDataType> MultiBitCombineDataTypeProperty = RegisterProperty<MultiBitCombineDataType>(c => c.MultiBitCombineDataType);

        public MultiBitCombineDataType MultiBitCombineDataType
        {
            get { return GetProperty(MultiBitCombineDataTypeProperty); }
            set { SetProperty(MultiBitCombineDataTypeProperty, value); }
        }

        /// <summary>
        /// When on, the nested AddressReference is added to the main address in the text, as
        /// "(main+reference)". The rule on this property creates a default nested address when none
        /// exists.
        /// </summary>
        public static readonly PropertyInfo<bool> UseAddressReferenceProperty = RegisterProperty<bool>(c => c.UseAddressReference);

        public bool UseAddressReference
        {
            get { return GetProperty(UseAddressReferenceProperty); }
            set { SetProperty(UseAddressReferenceProperty, value); }
        }

        /// <summary>
        /// Registered as a CSLA child relationship, so edits inside the nested address reach
        /// OnChildChanged, which rechecks its rule and rebuilds this address's texts.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressReferenceProperty = RegisterProperty<AddressInfo>(c => c.AddressReference, RelationshipTypes.Child);

        public AddressInfo AddressReference
        {
            get { return GetProperty(AddressReferenceProperty); }
            set { SetProperty(AddressReferenceProperty, value); }
        }

        /// <summary>
        /// Picks where the sub-index comes from: the constant SubAddressIndex (Constant) or the
        /// nested NewSubAddressIndex address (Variable). Child_Create and DTOs below version 4
        /// default it to Constant.
        /// </summary>
        public static readonly PropertyInfo<NumberType> NewSubAddressIndexTypeProperty = RegisterProperty<NumberType>(c => c.NewSubAddressIndexType);

        public NumberType NewSubAddressIndexType
        {
            get { return GetProperty(NewSubAddressIndexTypeProperty); }
            set { SetProperty(NewSubAddressIndexTypeProperty, value); }
        }

        /// <summary>
        /// Child address used as a variable sub-index; PropertyHasChanged creates a default word
        /// address here when the type switches to Variable and none exists.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> NewSubAddressIndexProperty = RegisterProperty<AddressInfo>(c => c.NewSubAddressIndex, RelationshipTypes.Child);

        public AddressInfo NewSubAddressIndex
        {
            get { return GetProperty(NewSubAddressIndexProperty); }
            set { SetProperty(NewSubAddressIndexProperty, value); }
        }

        IAddressInfo IAddressInfo.AddressReference
        {
            get { return AddressReference; }
        }

        IAddress IAddress.AddressReference
        {
            get { return AddressReference; }
        }

        /// <summary>
        /// The *IsVisible flags are editor switches that CanReadProperty folds into the readability
        /// of the related fields; LoadDefaultControlState sets them all to true and the DTO
        /// round-trips them.
        /// </summary>
        public static readonly PropertyInfo<bool> AddressLabelIsVisibleProperty = RegisterProperty<bool>(c => c.AddressLabelIsVisible);

        public bool AddressLabelIsVisible
        {
            get { return GetProperty(AddressLabelIsVisibleProperty); }
            set { SetProperty(AddressLabelIsVisibleProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseStationReferenceIsVisibleProperty = RegisterProperty<bool>(c => c.UseStationReferenceIsVisible);

        public bool UseStationReferenceIsVisible
        {
            get { return GetProperty(UseStationReferenceIsVisibleProperty); }
            set { SetProperty(UseStationReferenceIsVisibleProperty, value); }
        }

        IAddress IAddress.StationAddress
        {
            get { return StationAddress; }
        }

        public static readonly PropertyInfo<bool> UseAddressReferenceIsVisibleProperty = RegisterProperty<bool>(c => c.UseAddressReferenceIsVisible);

        public bool UseAddressReferenceIsVisible
        {
            get { return GetProperty(UseAddressReferenceIsVisibleProperty); }
            set { SetProperty(UseAddressReferenceIsVisibleProperty, value); }
        }

        /// <summary>
        /// Once true, the RegisterId, DataType and RegCount rules stop overwriting WordCount with a
        /// computed count; SetWordCount sets it and the DTO round-trips it.
        /// </summary>
        public static readonly PropertyInfo<bool> WordCountIsSetProperty = RegisterProperty<bool>(c => c.WordCountIsSet);

        public bool WordCountIsSet
        {
            get { return GetProperty(WordCountIsSetProperty); }
            set { SetProperty(WordCountIsSetProperty, value); }
        }

        /// <summary>
        /// 设置字数以让界面计算出正确的字数
        /// </summary>
        public void SetWordCount(int wordCount)
        {
            // WordCount is writable only while WordCountIsEnabled is true, so the flag is raised
            // for the assignment and put back to its earlier value afterwards; WordCountIsSet then
            // keeps the rules from recomputing the count, and the last line raises the change even
            // when the value was already equal.
            var tempEnabled = WordCountIsEnabled;
            if (!tempEnabled)
            {
                WordCountIsEnabled = true;
            }

            WordCount = wordCount;
            WordCountIsSet = true;
            WordCountIsEnabled = tempEnabled;
            OnPropertyChanged(WordCountProperty.Name);
        }

        /// <summary>
        /// Plain flags rather than CSLA properties: CanWriteProperty reads them for WordCount,
        /// Speed and DataType. LoadDefaultControlState and OnFetched reset them to false, true and
        /// true, and Save does not store them.
        /// </summary>
        public bool WordCountIsEnabled { get; set; }

        public static readonly PropertyInfo<bool> WordCountIsVisibleProperty = RegisterProperty<bool>(c => c.WordCountIsVisible);

        public bool WordCountIsVisible
        {
            get { return GetProperty(WordCountIsVisibleProperty); }
            set { SetProperty(WordCountIsVisibleProperty, value); }
        }

        public bool SpeedIsEnabled { get; set; }

        public static readonly PropertyInfo<bool> SpeedIsVisibleProperty = RegisterProperty<bool>(c => c.SpeedIsVisible);

        public bool SpeedIsVisible
        {
            get { return GetProperty(SpeedIsVisibleProperty); }
            set { SetProperty(SpeedIsVisibleProperty, value); }
        }

        /// <summary>
        /// Besides gating DataType writes, this decides whether RefreshTagInfo adopts the tag
        /// register's default data type.
        /// </summary>
        public bool DataTypeIsEnabled { get; set; }

        public static readonly PropertyInfo<bool> DataTypeIsVisibleProperty = RegisterProperty<bool>(c => c.DataTypeIsVisible);

        public bool DataTypeIsVisible
        {
            get { return GetProperty(DataTypeIsVisibleProperty); }
            set { SetProperty(DataTypeIsVisibleProperty, value); }
        }

        /// <summary>
        /// Editor switch for the system-register choice; readable only while SysRegIsVisible is on,
        /// and round-tripped unchanged by Save and both loaders.
        /// </summary>
        public static readonly PropertyInfo<bool> SysRegIsEnabledProperty = RegisterProperty<bool>(c => c.SysRegIsEnabled);

        public bool SysRegIsEnabled
        {
            get { return GetProperty(SysRegIsEnabledProperty); }
            set { SetProperty(SysRegIsEnabledProperty, value); }
        }

        public static readonly PropertyInfo<bool> SysRegIsVisibleProperty = RegisterProperty<bool>(c => c.SysRegIsVisible);

        public bool SysRegIsVisible
        {
            get { return GetProperty(SysRegIsVisibleProperty); }
            set { SetProperty(SysRegIsVisibleProperty, value); }
        }

        /// <summary>
        /// Name of a tag inside a tag device. For such devices it replaces the register text in
        /// Abbreviation, and RefreshTagInfo derives DataType and RegisterId from the tag it names.
        /// </summary>
        public static readonly PropertyInfo<string> TagNameProperty = RegisterProperty<string>(c => c.TagName);

        public string TagName
        {
            get { return GetProperty(TagNameProperty); }
            set { SetProperty(TagNameProperty, value); }
        }

        /// <summary>
        /// Kept only alongside an address reference: both loaders and Save store 0 when
        /// UseAddressReference is off.
        /// </summary>
        public static readonly PropertyInfo<int> IndexPositionProperty = RegisterProperty<int>(c => c.IndexPosition);

        public int IndexPosition
        {
            get { return GetProperty(IndexPositionProperty); }
            set { SetProperty(IndexPositionProperty, value); }
        }

        /// <summary>
        /// Tag index range handed to MainAddressRule, together with DeviceId, as inputs for
        /// checking MainAddress.
        /// </summary>
        public static readonly PropertyInfo<int> TagIndexStartProperty =
            RegisterProperty<int>(model => model.TagIndexStart);

        public int TagIndexStart
        {
            get { return GetProperty(TagIndexStartProperty); }
            set { SetProperty(TagIndexStartProperty, value); }
        }

        public static readonly PropertyInfo<int> TagIndexEndProperty = RegisterProperty<int>(model => model.TagIndexEnd);

        public int TagIndexEnd
        {
            get { return GetProperty(TagIndexEndProperty); }
            set { SetProperty(TagIndexEndProperty, value); }
        }

        /// <summary>
        /// Display text of the address, rebuilt by UpdateAbbreviation from GetAbbreviation whenever
        /// a field in PropertyHasChanged's list changes. It is stored and saved rather than
        /// computed on each read, and IsEmpty, IsNull and Location all read it.
        /// </summary>
        public static readonly PropertyInfo<string> AbbreviationProperty = RegisterProperty<string>(c => c.Abbreviation);

        public string Abbreviation
        {
            get { return GetProperty(AbbreviationProperty); }
            private set { SetProperty(AbbreviationProperty, value); }
        }

        private string GetAbbreviation()
        {
            // Builds an optional label prefix "Name[", then either the tag form or the register
            // text from GetRegAbbr, then "]" closing the prefix. Example: a label named Motor over
            // register text R gives "Motor[R]"; without a label the result is just R.
            var sb = new StringBuilder();
            if (IsLabelAddress && AddressLabelInfo != null)
            {
                sb.Append(AddressLabelInfo.Name);
                sb.Append("[");
            }
            // Looks the device up in the current project and takes its configuration, whatever the
            // variable name says. Only a PLC configuration that the tag library marks as a tag
            // device switches to the "PLCName.TagName" form, which is appended after any label
            // prefix and returned at once without the register part.
            var plcId = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.Devices.FirstOrDefault(t => t.Id == DeviceId)?.TryGetConfiguration();
            var plc = plcId as IPlcConfiguration;
            if (plc != null && HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.IsTagDevice(plc.Id))
            {
                return sb.Append(plc.Name).Append(".").Append(TagName).ToString();
            }
            sb.Append(GetRegAbbr());
            if (IsLabelAddress && AddressLabelInfo != null)
            {
                sb.Append("]");
            }
            return sb.ToString();
        }

        public static readonly PropertyInfo<string> DeviceAndAbbreviationProperty = RegisterProperty<string>(c => c.DeviceAndAbbreviation);

        /// <summary>
        /// Text "DeviceName:Abbreviation" for places that show the device as well;
        /// UpdateDeviceAbbreviation rebuilds it right after each UpdateAbbreviation.
        /// </summary>
        public string DeviceAndAbbreviation
        {
            get { return GetProperty(DeviceAndAbbreviationProperty); }
            private set { SetProperty(DeviceAndAbbreviationProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseTagByteReferenceProperty = RegisterProperty<bool>(c => c.UseTagByteReference);

        /// <summary>
        /// For tag devices, lets the address pick a position inside the tag given by WordOffset,
        /// bounded by GetBit(DataType). The DeviceId rule clears it for bit addresses on devices
        /// that are not tag devices.
        /// </summary>
        public bool UseTagByteReference
        {
            get { return GetProperty(UseTagByteReferenceProperty); }
            set { SetProperty(UseTagByteReferenceProperty, value); }
        }

        public static readonly PropertyInfo<int> WordOffsetProperty = RegisterProperty<int>(c => c.WordOffset);

        public int WordOffset
        {
            get { return GetProperty(WordOffsetProperty); }
            set { SetProperty(WordOffsetProperty, value); }
        }

        private string GetDeviceAndAbbreviation()
        {
            var sb = new StringBuilder();
            // Returns an empty string when DeviceInfo is null, which happens with no local device
            // info while the project state is below Connected, or when the device manager returns
            // null. An empty Abbreviation is rebuilt first so the pair is not built from a stale
            // empty value. Example: device PLC1 with abbreviation D100 gives "PLC1:D100".
            if (DeviceInfo != null)
            {
                if (string.IsNullOrEmpty(Abbreviation))
                {
                    UpdateAbbreviation();
                }
                sb.Append(DeviceInfo.Name);
                sb.Append(":");
                sb.Append(Abbreviation);
            }
            return sb.ToString();
        }

        public static readonly PropertyInfo<uint> RegCountProperty = RegisterProperty<uint>(c => c.RegCount);

        /// <summary>
        /// Number of registers the address spans; above 0, AddrCount multiplies it by the
        /// per-register word count and the word-count rules use that product as WordCount.
        /// </summary>
        public uint RegCount
        {
            get { return GetProperty(RegCountProperty); }
            set { SetProperty(RegCountProperty, value); }
        }

        /// <summary>
        /// Snapshot of this address's own device, station and register fields, written by the
        /// AddressLabelId rule when a label is applied and written back when the label is removed.
        /// These are plain properties, so Save does not store them and a reloaded label address has
        /// no snapshot to restore.
        /// </summary>
        public int BackupStationNO { get; set; }
        public bool BackupUseStationReference { get; set; }
        public AddressInfo BackupStationAddress { get; set; }
        public bool BackupUseByteReference { get; set; }
        public uint BackupRegisterId { get; set; }
        public FormulaRegisterKey BackupFormulaRegisterId { get; set; }
        public uint BackupSubAddressIndex { get; set; }
        public uint BackupMainAddress { get; set; }
        public uint BackupSubAddress { get; set; }
        public AddressInfo BackupNewSubAddressIndex { get; set; }


        public static readonly PropertyInfo<bool> UseOffsetProperty = RegisterProperty<bool>(c => c.UseOffset);

        /// <summary>
        /// With UseAddressReference, adds "+Offset" after the reference inside the parenthesised
        /// part of the text built by GetRegAbbr and the GetRegAbbreviation variants.
        /// </summary>
        public bool UseOffset
        {
            get { return GetProperty(UseOffsetProperty); }
            set { SetProperty(UseOffsetProperty, value); }
        }

        public static readonly PropertyInfo<int> OffsetProperty = RegisterProperty<int>(c => c.Offset);

        public int Offset
        {
            get { return GetProperty(OffsetProperty); }
            set { SetProperty(OffsetProperty, value); }
        }

        public void CheckRules()
        {
            // Runs every rule of the address, including the label rule, which copies a label's
            // fields in or restores the snapshot.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Checking AddressLabelId drops the held backup first when no label is in use. While a
        /// label is in use the backup is kept, so the rule only reapplies the label's values.
        /// </summary>
        public void CheckRules(IPropertyInfo property)
        {
            if (ReferenceEquals(property, AddressLabelIdProperty) && !IsLabelAddress)
            {
                this._backupDeviceId = Guid.Empty;
            }
            // CSLA also reruns the rules of properties that Dependency rules attach to the checked
            // one.
            BusinessRules.CheckRules(property);
        }



        public static bool ValueEquals(AddressInfo x, AddressInfo other)
        {
            // Both sides bypass the read checks so hidden fields, which GetProperty would report
            // as defaults, are compared by their stored values. Only device, station, register and
            // address fields count; Id, data type, word count and editor flags are ignored. Nested
            // station and reference addresses are compared recursively and only when both sides
            // use them: two addresses with UseStationReference off are equal whatever their
            // StationAddress holds.
            using (other.BypassPropertyChecks)
            using (x.BypassPropertyChecks)
            {
                return x.AddressType.Equals(other.AddressType)
                    && x.DeviceId.Equals(other.DeviceId)
                    && x.StationNO.Equals(other.StationNO)
                    && ((x.UseStationReference && other.UseStationReference && ChildValueEquals(x.StationAddress, other.StationAddress)) ||
                        (!x.UseStationReference && !other.UseStationReference))
                    && x.UseByteReference.Equals(other.UseByteReference)
                    && IsRegisterIdEquals(x, other)
                    && x.SubAddressIndex.Equals(other.SubAddressIndex)
                    && x.MainAddress.Equals(other.MainAddress)
                    && x.SubAddress.Equals(other.SubAddress)
                    && ((x.UseAddressReference && other.UseAddressReference && ChildValueEquals(x.AddressReference, other.AddressReference))
                    || (!x.UseAddressReference && !other.UseAddressReference));
            }
        }

        private static bool ChildValueEquals(AddressInfo x, AddressInfo other)
        {
            // The same instance, including both null, is equal; exactly one null is not; otherwise
            // the nested addresses are compared field by field through ValueEquals.
            return ReferenceEquals(x, other) || (!ReferenceEquals(x, null) && !ReferenceEquals(other, null) && ValueEquals(x, other));
        }

        private static bool IsRegisterIdEquals(AddressInfo obj, AddressInfo other)
        {
            // Addresses on and off the recipe device never match; recipe addresses compare
            // FormulaRegisterId, all others RegisterId.
            if (obj.IsRecipeDevice != other.IsRecipeDevice)
                return false;

            if (obj.IsRecipeDevice)
                return obj.FormulaRegisterId == other.FormulaRegisterId;
            else
                return obj.RegisterId.Equals(other.RegisterId);
        }

        public override bool CanReadProperty(IPropertyInfo property)
        {
            // Decides what the address editor may show; properties not listed stay readable.
            // Because GetProperty goes through this method, a hidden field reads as its default,
            // e.g. StationNO reads 0 on a local device whatever is stored.
            var can = true;

            if (ReferenceEquals(property, IsLabelAddressProperty))
            {
                // IsLabelAddress is hidden when AddressLabelIsVisible is off, and, for an address
                // with local device info, while the project state is below Connected.
                can = ReadProperty(AddressLabelIsVisibleProperty)
                    &&
                    (LocalDeviceInfo == null ||
                     (LocalDeviceInfo != null &&
                      !(AppService.Invoke<ProjectState>("ProjectService.GetProjectState") < ProjectState.Connected)));
            }
            else if (ReferenceEquals(property, AddressLabelIdProperty))
            {
                // IsLabelAddress is read here through GetProperty, so AddressLabelId is also
                // hidden whenever IsLabelAddress itself is hidden.
                can = IsLabelAddress;
            }
            else if (ReferenceEquals(property, StationNOProperty))
            {
                // DeviceInfo is read once into a local because each read repeats the project-state
                // query and the device lookup. StationNO is hidden on local devices, when a
                // station reference supplies the station, and on recipe and control devices.
                var deviceInfo = DeviceInfo;
                can =
                    !(deviceInfo?.IsLocalDevice == true ||
                      ReadProperty(UseStationReferenceProperty))
                         && !(deviceInfo != null && (deviceInfo.DeviceType == DeviceType.Recipe || deviceInfo.DeviceType == DeviceType.Control));
            }
            else if (ReferenceEquals(property, UseStationReferenceProperty))
            {
                var deviceInfo = DeviceInfo;
                // The last operand reduces to "LocalDeviceInfo is set and the project state is
                // below Connected", so UseStationReference is hidden for local, control and recipe
                // devices, when its visibility flag is off, and in that local-and-offline case.
                can =
                    !(deviceInfo?.IsLocalDevice == true
                      || (deviceInfo != null && deviceInfo.DeviceType == DeviceType.Control)
                      || !ReadProperty(UseStationReferenceIsVisibleProperty)
                      || deviceInfo?.DeviceType == DeviceType.Recipe
                      || LocalDeviceInfo != null
                      && (LocalDeviceInfo == null
                          || (LocalDeviceInfo != null
                              && AppService.Invoke<ProjectState>("ProjectService.GetProjectState") < ProjectState.Connected)));
            }
            else if (ReferenceEquals(property, StationAddressProperty))
            {
                var deviceInfo = DeviceInfo;
                // The station address is shown only when a station reference is both allowed and
                // switched on, and never for control devices.
                can = UseStationReferenceIsVisible &&
                      ReadProperty(UseStationReferenceProperty)
                      &&
                      !(deviceInfo != null && deviceInfo.DeviceType == DeviceType.Control);
            }
            else if (ReferenceEquals(property, UseByteReferenceProperty))
            {
                can = ReadProperty(AddressTypeProperty) == AddressType.Bit;
            }
            else if (ReferenceEquals(property, SubAddressIndexProperty))
            {
                // SubAddressIndex and NewSubAddressIndex exclude each other: both need a resolved
                // register with a sub-index, and NewSubAddressIndexType selects Constant for the
                // first and Variable for the second.
                can = RegInfo != null && RegInfo.HasSubIndex
                    && ReadProperty(NewSubAddressIndexTypeProperty) == NumberType.Constant;
            }
            else if (ReferenceEquals(property, NewSubAddressIndexProperty))
            {
                can = RegInfo != null && RegInfo.HasSubIndex
                    && ReadProperty(NewSubAddressIndexTypeProperty) == NumberType.Variable;
            }
            else if (ReferenceEquals(property, SubAddressProperty))
            {
                var useByteReference = ReadProperty(UseByteReferenceProperty);
                // Shown only for bit addresses that either use byte reference or whose register
                // has its own sub-address; word addresses never show a sub-address. HasSubAddr
                // returns this same answer.
                can = ReadProperty(AddressTypeProperty) == AddressType.Bit
                    && (useByteReference || (!useByteReference && RegInfo != null && RegInfo.HasSubAddr));
            }
            else if (ReferenceEquals(property, WordCountProperty))
            {
                // WordCount and DataType apply only to word addresses and also need
                // AddressLabelIsVisible and their own visibility flags.
                can = ReadProperty(AddressLabelIsVisibleProperty) && ReadProperty(AddressTypeProperty) == AddressType.Word
                    && ReadProperty(WordCountIsVisibleProperty);
            }
            else if (ReferenceEquals(property, SpeedProperty))
            {
                can = ReadProperty(SpeedIsVisibleProperty);
                if (can)
                {
                    var deviceInfo = DeviceInfo;
                    can = !(deviceInfo != null && deviceInfo.IsLocalDevice)
                          && !(deviceInfo != null && deviceInfo.DeviceType == DeviceType.Recipe);
                }
            }
            else if (ReferenceEquals(property, DataTypeProperty))
            {
                can = ReadProperty(AddressLabelIsVisibleProperty) && ReadProperty(AddressTypeProperty) == AddressType.Word
                    && ReadProperty(DataTypeIsVisibleProperty);
            }
            else if (ReferenceEquals(property, UseAddressReferenceProperty))
            {
                // Same conditions as IsLabelAddress, plus UseAddressReferenceIsVisible.
                can = ReadProperty(AddressLabelIsVisibleProperty)
                    && ReadProperty(UseAddressReferenceIsVisibleProperty)
                    &&
                    (LocalDeviceInfo == null ||
                     (LocalDeviceInfo != null &&
                      !(AppService.Invoke<ProjectState>("ProjectService.GetProjectState") < ProjectState.Connected)));
            }
            else if (ReferenceEquals(property, AddressReferenceProperty))
            {
                // The nested reference is readable only when a reference is both allowed and
                // switched on.
                can = UseAddressReferenceIsVisible && ReadProperty(UseAddressReferenceProperty);
            }
            else if (ReferenceEquals(property, SysRegIsEnabledProperty))
            {
                can = ReadProperty(SysRegIsVisibleProperty);
            }

            return can;
        }

        public override bool CanWriteProperty(IPropertyInfo property)
        {
            // Write locks: a label address takes its device, station and register fields from the
            // label, so they are locked while IsLabelAddress is true and only the label rule,
            // UpdateAddress and check-bypassing loads change them. Properties not listed stay
            // writable.
            var can = true;

            if (ReferenceEquals(property, DeviceIdProperty))
            {
                // DeviceIsEnable equal to 1 locks DeviceId even on addresses that do not use a
                // label.
                if (DeviceIsEnable == 1)
                {
                    return false;
                }
                can = !IsLabelAddress;
            }
            else if (ReferenceEquals(property, StationNOProperty))
            {
                can = !IsLabelAddress;
            }
            else if (ReferenceEquals(property, UseStationReferenceProperty))
            {
                can = !IsLabelAddress;
            }
            else if (ReferenceEquals(property, StationAddressProperty))
            {
                can = !IsLabelAddress;
            }
            else if (ReferenceEquals(property, UseByteReferenceProperty))
            {
                can = !IsLabelAddress;
            }
            else if (ReferenceEquals(property, RegisterIdProperty))
            {
                can = !IsLabelAddress;
            }
            else if (ReferenceEquals(property, FormulaRegisterIdProperty))
            {
                can = !IsLabelAddress;
            }
            else if (ReferenceEquals(property, SubAddressIndexProperty))
            {
                can = !IsLabelAddress;
            }
            else if (ReferenceEquals(property, NewSubAddressIndexProperty))
            {
                // The variable sub-index address can be written only without a label and only when
                // the sub-index type is Variable.
                can = !IsLabelAddress && NewSubAddressIndexType == NumberType.Variable;
            }
            else if (ReferenceEquals(property, MainAddressProperty))
            {
                can = !IsLabelAddress;
            }
            else if (ReferenceEquals(property, SubAddressProperty))
            {
                can = !IsLabelAddress;
            }
            else if (ReferenceEquals(property, WordCountProperty))
            {
                // Writable only while WordCountIsEnabled is true; SetWordCount raises that flag
                // for its own assignment.
                can = WordCountIsEnabled;
            }
            else if (ReferenceEquals(property, SpeedProperty))
            {
                // Without a label, Speed follows SpeedIsEnabled; with a label it stays writable
                // unless the device is local, and an unresolved DeviceInfo counts as not local.
                can = (!IsLabelAddress && SpeedIsEnabled) || (IsLabelAddress && (DeviceInfo == null || !DeviceInfo.IsLocalDevice));
            }
            else if (ReferenceEquals(property, DataTypeProperty))
            {
                can = DataTypeIsEnabled;
            }
            else if (ReferenceEquals(property, SysRegIsEnabledProperty))
            {
                // SysRegIsEnabled is writable only while it is already true, so a caller can turn
                // it off through the setter but not back on; a SpecifiedRegisterId or a label also
                // locks it.
                can = !IsLabelAddress && SysRegIsEnabled && !SpecifiedRegisterId.HasValue;
            }

            return can;
        }

        protected override void AddBusinessRules()
        {
            // CSLA builds this rule set once per type and shares it among all instances, so each
            // lambda reads the address through t.Target rather than through this. Values passed to
            // AddOutValue are written to the target by CSLA once the rule finishes, and the
            // affected-properties lists name the extra fields each rule writes.
            base.AddBusinessRules();

            AddAddressTypeRule();
            AddIsLabelAddressRule();
            AddAddressLabelIdRule();
            AddDeviceIdRule();
            AddStationNORule();
            AddUseStationReferenceRule();
            AddStationAddressRule();
            AddUseByteReferenceRule();
            AddRegisterIdRule();
            AddDataTypeRule();
            AddUseAddressReferenceRule();
            AddAddressReferenceRule();
            AddRegCountRule();
            AddAbbreviationRule();
            AddFormulaRegisterIdRule();
            AddNewSubAddressIndexRule();

            // MainAddressRule gets DeviceId and the tag index range as inputs besides MainAddress
            // itself.
            BusinessRules.AddRule(new MainAddressRule(MainAddressProperty, DeviceIdProperty
                ,
                TagIndexStartProperty
                ,
                TagIndexEndProperty));
            BusinessRules.AddRule(new SubAddressRule(SubAddressProperty, AddressTypeProperty, UseByteReferenceProperty));
            BusinessRules.AddRule(new SubAddressIndexRule(SubAddressIndexProperty, NewSubAddressIndexTypeProperty));
            // TagNameRule reads DeviceId, AddressType and UseTagByteReference; the Dependency on
            // the next line reruns it whenever DeviceId is checked.
            BusinessRules.AddRule(new TagNameRule(TagNameProperty,
                new IPropertyInfo[] { DeviceIdProperty, AddressTypeProperty, UseTagByteReferenceProperty }));
            BusinessRules.AddRule(new Dependency(TagNameProperty, DeviceIdProperty));
            // Checking UseStationReference also rechecks StationNO, which is forced to 0 under a
            // reference, and StationAddress, which is required under one.
            BusinessRules.AddRule(new Dependency(UseStationReferenceProperty, StationNOProperty));
            BusinessRules.AddRule(new Dependency(UseStationReferenceProperty, StationAddressProperty));

            BusinessRules.AddRule(new IndexPositionRule(IndexPositionProperty));
            AddWordOffsetRules();
        }

        private void AddWordOffsetRules()
        {
            // Turning UseTagByteReference on or off rechecks WordOffset.
            BusinessRules.AddRule(new Dependency(UseTagByteReferenceProperty, WordOffsetProperty));
            var rule = new Lambda(WordOffsetProperty, t =>
            {
                var add = t.Target as AddressInfo;
                var count = this.GetBit(add.DataType);
                // Only tag-device addresses using tag byte reference are checked: WordOffset must
                // lie in 0..GetBit(DataType)-1. Example: DataType Int gives 32, so 0 to 31 pass,
                // and -1 or 32 get the error message formatted with 0 and 31.
                if (add.UseTagByteReference && add.IsTagDevice)
                {
                    if (add.WordOffset <0 ||add.WordOffset >= count)
                    {
                        var msg = string.Format(AddressChecker.GetWordOffsetInvalidMessage(), 0,count-1);
                        t.AddErrorResult(msg);
                    }
                }
            });
            BusinessRules.AddRule(rule);//WordOffsetProperty
            var byteReferenceRule = new Lambda(UseTagByteReferenceProperty, t =>
             {
                 var add = t.Target as AddressInfo;
             });
            BusinessRules.AddRule(byteReferenceRule);
        }
        /// <summary>
        /// 获取变量类型和标签变量标签类型地址值一一对应关系，变量类型最大对应字数
        /// </summary>
        private int GetBit(DataType dataType)
        {
            // Upper bound for WordOffset per data type: Bit, UShort, Real and String give 16; Int,
            // UInt, Long and ULong 32; LLong, Double and ULLong 64; Bool and every other type 2.
            // Example: a Double tag accepts offsets 0 to 63.
            switch (dataType)
            {                
                case DataType.Bit:
                case DataType.UShort:
                case DataType.Real:
                case DataType.String:
                    return 16;
                case DataType.Int:
                case DataType.UInt:
                case DataType.Long:
                case DataType.ULong:
                    return 32;
                case DataType.LLong:
                case DataType.Double:
                case DataType.ULLong:
                    return 64;
                case DataType.Bool:
                    return 2;
                default:
                    return 2;
            }
        }
        private void AddNewSubAddressIndexRule()
        {
            var rule = new Lambda(NewSubAddressIndexProperty, t =>
            {
                var info = (AddressInfo)t.Target;
                // Applies only when the sub-index is Variable and the resolved register has one:
                // the nested address must exist, have non-empty text and pass its own rules,
                // otherwise the address-reference error is added.
                if (info.NewSubAddressIndexType == NumberType.Variable && info.RegInfo != null
                    && info.RegInfo.HasSubIndex)
                {
                    if (info.NewSubAddressIndex == null
                        || info.NewSubAddressIndex.Abbreviation == string.Empty
                        || !info.NewSubAddressIndex.IsSelfValid)
                    {
                        t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddAbbreviationRule()
        {
            var rule = new Lambda(AbbreviationProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // Each Abbreviation check raises IsEmpty, which is derived from Abbreviation and
                // has no rule of its own.
                info.OnPropertyChanged("IsEmpty");
            });
            BusinessRules.AddRule(rule);
        }

        public void RefreshRegisters()
        {
            // Bit addresses without byte reference list bit-width registers; every other case
            // lists the word-width ones.
            RefreshRegisters(DeviceInfo, SpecifiedRegisterId, RegisterCollection, AddressType == AddressType.Bit && !UseByteReference);
        }

        private void AddAddressTypeRule()
        {
            var rule = new Lambda(AddressTypeProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // Needs a resolved device and list: without DeviceInfo the register list and
                // RegisterId stay as they are.
                if (info.DeviceInfo != null && info.RegisterCollection != null)
                {
                    // Switching AddressType refills the list for the new width, adds an error when
                    // the device offers no register of that width, and moves RegisterId to the
                    // first listed register when the current one is not listed. Example: a word
                    // address turned into a bit address gets the device's first bit register
                    // unless its register is also listed as a bit register.
                    if (info.AddressType == AddressType.Bit)
                    {
                        RefreshRegisters(info.DeviceInfo, info.SpecifiedRegisterId, info.RegisterCollection, !info.UseByteReference);
                    }
                    else if (info.AddressType == AddressType.Word)
                    {
                        RefreshRegisters(info.DeviceInfo, info.SpecifiedRegisterId, info.RegisterCollection, false);
                    }
                    if (info.RegisterCollection.Count == 0)
                    {
                        t.AddErrorResult("寄存器列表为空！");
                    }
                    if (info.RegisterCollection.Count > 0 && info.RegisterCollection.Count(reg => reg.Id == info.RegisterId)
                        == 0)
                    {
                        t.AddOutValue(RegisterIdProperty, info.RegisterCollection[0].Id);
                    }
                }
            });
            rule.AffectedProperties.Add(RegisterIdProperty);
            BusinessRules.AddRule(rule);
            // Changing the type rechecks every field whose readability depends on it, from byte
            // reference through data type.
            BusinessRules.AddRule(new Dependency(AddressTypeProperty, UseByteReferenceProperty, SubAddressIndexProperty, NewSubAddressIndexProperty
                , SubAddressProperty, WordCountProperty, DataTypeProperty));
        }

        private void AddIsLabelAddressRule()
        {
            // Toggling IsLabelAddress reruns the AddressLabelId rule, which copies the label's
            // fields in or restores the snapshot, and rechecks every field CanWriteProperty locks
            // on label addresses.
            BusinessRules.AddRule(
                new Dependency(IsLabelAddressProperty,
                    AddressLabelIdProperty,
                    DeviceIdProperty,
                    StationNOProperty,
                    UseStationReferenceProperty,
                    StationAddressProperty,
                    UseByteReferenceProperty,
                    RegisterIdProperty,
                    SubAddressIndexProperty,
                    NewSubAddressIndexTypeProperty,
                    NewSubAddressIndexProperty,
                    MainAddressProperty,
                    SubAddressProperty,
                    SpeedProperty,
                    SysRegIsEnabledProperty
            ));
        }

        private void AddAddressLabelIdRule()
        {
            // Example: an address on device A, register R1 switched to a label whose address is
            // device B, register R2 saves A and R1 in the snapshot, shows B and R2, and on
            // switching the label off shows A and R1 again with the snapshot dropped.
            var rule = new Lambda(AddressLabelIdProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // A target that is not an AddressInfo throws rather than being skipped.
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }
                // Labels live in the project, so nothing is checked or copied until the address is
                // referenced into one; OnReferenced then reruns this rule through IsLabelAddress.
                if (!info.IsReferenced)
                {
                    return;
                }
                if (info.IsLabelAddress)
                {
                    // A label address needs an id that the project's label service knows; each
                    // failure adds an error and leaves the address fields untouched.
                    if (info.AddressLabelId == Guid.Empty)
                    {
                        t.AddErrorResult(AddressChecker.GetAddressLabelIsRequiredMessage());
                    }
                    else if (!info.ProjectContext.Services.AddressLabelService.Labels.Any(s => s.Id == info.AddressLabelId))
                    {
                        t.AddErrorResult(AddressChecker.GetAddressLabelNotExistsMessage());
                    }
                    else
                    {
                        var addressLabelInfo = info.AddressLabelInfo;
                        if (addressLabelInfo != null)
                        {
                            // The snapshot is taken only on the first application, while none is
                            // held, so reapplying the label after the label changes never
                            // overwrites the address's own values with label values.
                            if (info._backupDeviceId==System.Guid.Empty)
                            {
                                info._backupDeviceId = info.DeviceId;
                                info.BackupStationNO = info.StationNO;
                                info.BackupUseStationReference = info.UseStationReference;
                                info.BackupStationAddress = info.StationAddress;
                                info.BackupUseByteReference = info.UseByteReference;
                                info.BackupRegisterId = info.RegisterId;
                                info.BackupFormulaRegisterId = info.FormulaRegisterId;
                                info.BackupSubAddressIndex = info.SubAddressIndex;
                                info.BackupNewSubAddressIndex = info.NewSubAddressIndex;
                                info.BackupMainAddress = info.MainAddress;
                                info.BackupSubAddress = info.SubAddress;
                            }
                            // The label address's fields become this address's values. The station
                            // address is cloned so the two do not share one child, while
                            // NewSubAddressIndex is passed as the label's own instance.
                            var address = addressLabelInfo.AddressInfo;
                            t.AddOutValue(DeviceIdProperty, address.DeviceId);
                            t.AddOutValue(StationNOProperty, address.StationNO);
                            t.AddOutValue(UseStationReferenceProperty, address.UseStationReference);
                            t.AddOutValue(StationAddressProperty, address.StationAddress?.Clone());
                            t.AddOutValue(UseByteReferenceProperty, address.UseByteReference);
                            t.AddOutValue(RegisterIdProperty, address.RegisterId);
                            t.AddOutValue(FormulaRegisterIdProperty, address.FormulaRegisterId);
                            t.AddOutValue(SubAddressIndexProperty, address.SubAddressIndex);
                            t.AddOutValue(NewSubAddressIndexProperty, address.NewSubAddressIndex);
                            t.AddOutValue(MainAddressProperty, address.MainAddress);
                            t.AddOutValue(SubAddressProperty, address.SubAddress);
                        }
                    }
                }
                else
                {
                    // Switching the label off restores the snapshot only when one was taken. The
                    // marker is cleared in finally, so a restore that throws part-way does not run
                    // again on the next check.
                    if (info._backupDeviceId != Guid.Empty) 
                    {
                        try
                        {
                            t.AddOutValue(DeviceIdProperty, info._backupDeviceId);
                            t.AddOutValue(StationNOProperty, info.BackupStationNO);
                            t.AddOutValue(UseStationReferenceProperty, info.BackupUseStationReference);
                            t.AddOutValue(StationAddressProperty, info.BackupStationAddress);
                            t.AddOutValue(UseByteReferenceProperty, info.BackupUseByteReference);
                            t.AddOutValue(RegisterIdProperty, info.BackupRegisterId);
                            t.AddOutValue(FormulaRegisterIdProperty, info.BackupFormulaRegisterId);
                            t.AddOutValue(SubAddressIndexProperty, info.BackupSubAddressIndex);
                            t.AddOutValue(NewSubAddressIndexProperty, info.BackupNewSubAddressIndex);
                            t.AddOutValue(MainAddressProperty, info.BackupMainAddress);
                            t.AddOutValue(SubAddressProperty, info.BackupSubAddress);
                        }
                        finally
                        {
                            info._backupDeviceId = Guid.Empty;
                        }
                    }
                }
            });
            // Every field the rule may write through AddOutValue is listed as affected.
            rule.AffectedProperties.Add(DeviceIdProperty);
            rule.AffectedProperties.Add(StationNOProperty);
            rule.AffectedProperties.Add(UseStationReferenceProperty);
            rule.AffectedProperties.Add(StationAddressProperty);
            rule.AffectedProperties.Add(UseByteReferenceProperty);
            rule.AffectedProperties.Add(RegisterIdProperty);
            rule.AffectedProperties.Add(FormulaRegisterIdProperty);
            rule.AffectedProperties.Add(SubAddressIndexProperty);
            rule.AffectedProperties.Add(NewSubAddressIndexProperty);
            rule.AffectedProperties.Add(MainAddressProperty);
            rule.AffectedProperties.Add(SubAddressProperty);
            BusinessRules.AddRule(rule);
        }

        private void AddDeviceIdRule()
        {
            var rule = new Lambda(DeviceIdProperty, t =>
            {
                var info = (AddressInfo)t.Target;
                // Tag byte reference is not kept on bit addresses of devices that are not tag
                // devices, so the rule clears it directly on the target.
                if (info.AddressType == AddressType.Bit && !info.IsTagDevice)
                {
                    if (info.UseTagByteReference)
                    {
                        info.UseTagByteReference = false;
                    }
                }

                // An empty DeviceId is not an error; a non-empty one must exist in the project
                // once the address is referenced.
                if (info.IsReferenced
                        && !info.DeviceId.IsEmpty() && !info.ProjectContext.Services.DeviceService.Devices.Contains(info.DeviceId))
                {
                    t.AddErrorResult(DeviceIdProperty, AddressChecker.GetDeviceNotExistsMessage());

                }
                else
                {
                    if (info.DeviceInfo != null && info.RegisterCollection != null)
                    {
                        // The device's station range is loaded first so later StationNO writes are
                        // range-checked against it; the register list then follows the same steps
                        // as the AddressType rule.
                        info._minStation = info.DeviceInfo.MinStation;
                        info._maxStation = info.DeviceInfo.MaxStation;
                        if (info.AddressType == AddressType.Bit)
                        {
                            RefreshRegisters(info.DeviceInfo, info.SpecifiedRegisterId, info.RegisterCollection, !info.UseByteReference);
                        }
                        else if (info.AddressType == AddressType.Word)
                        {
                            RefreshRegisters(info.DeviceInfo, info.SpecifiedRegisterId, info.RegisterCollection, false);
                        }
                        if (info.RegisterCollection.Count == 0)
                        {
                            t.AddErrorResult("寄存器列表为空！");
                        }
                        if (info.RegisterCollection.Count > 0 && info.RegisterCollection.Count(reg => reg.Id == info.RegisterId)
                            == 0)
                        {
                            t.AddOutValue(RegisterIdProperty, info.RegisterCollection[0].Id);
                        }
                    }
                }
            });
            rule.AffectedProperties.Add(StationNOProperty);
            rule.AffectedProperties.Add(UseStationReferenceProperty);
            rule.AffectedProperties.Add(StationAddressProperty);
            rule.AffectedProperties.Add(RegisterIdProperty);
            rule.AffectedProperties.Add(WordCountProperty);
            BusinessRules.AddRule(rule);
            // Checking DeviceId rechecks the sub-address and sub-index fields, Speed,
            // AddressReference and TagName, whose readability depends on the device.
            BusinessRules.AddRule(new Dependency(DeviceIdProperty,
                SubAddressIndexProperty,
                NewSubAddressIndexProperty,
                SubAddressProperty, SpeedProperty, AddressReferenceProperty, TagNameProperty));
        }

        private void AddStationNORule()
        {
            BusinessRules.AddRule(new Lambda(StationNOProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // Local devices and station references leave no station number to edit, so the
                // rule writes 0.
                if ((info.DeviceInfo != null && info.DeviceInfo.IsLocalDevice)
                    || info.UseStationReference)
                {
                    t.AddOutValue(StationNOProperty, 0);
                }
            }));

        }

        private void AddUseStationReferenceRule()
        {
            var rule = new Lambda(UseStationReferenceProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // Station references are never kept on local devices or on the recipe device.
                if ((info.DeviceInfo != null && info.DeviceInfo.IsLocalDevice)
                    || info.IsRecipeDevice)
                {
                    t.AddOutValue(UseStationReferenceProperty, false);
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddStationAddressRule()
        {
            var rule = new Lambda(StationAddressProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // A used station reference needs a nested address with non-empty text that passes
                // its own rules; the error text comes from a resource string.
                if (info.UseStationReference)
                {
                    if (info.StationAddress == null
                        || info.StationAddress.Abbreviation == string.Empty
                        || !info.StationAddress.IsSelfValid)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_StationAddressIsRequired}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddUseByteReferenceRule()
        {
            var rule = new Lambda(UseByteReferenceProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // For bit addresses, byte reference switches the list between bit registers (off)
                // and word registers (on) and repairs RegisterId as the AddressType rule does.
                // RegName is raised in every case since its ".B" marker depends on this flag.
                if (info.AddressType == AddressType.Bit && info.DeviceInfo != null && info.RegisterCollection != null)
                {
                    RefreshRegisters(info.DeviceInfo, info.SpecifiedRegisterId, info.RegisterCollection, !info.UseByteReference);
                    if (info.RegisterCollection.Count == 0)
                    {
                        t.AddErrorResult("寄存器列表为空！");
                    }
                    if (info.RegisterCollection.Count > 0 && info.RegisterCollection.Count(reg => reg.Id == info.RegisterId)
                        == 0)
                    {
                        t.AddOutValue(RegisterIdProperty, info.RegisterCollection[0].Id);
                    }
                }
                info.OnPropertyChanged("RegName");
            });
            rule.AffectedProperties.Add(RegisterIdProperty);
            BusinessRules.AddRule(rule);
            BusinessRules.AddRule(new Dependency(UseByteReferenceProperty, DeviceIdProperty, SubAddressIndexProperty, NewSubAddressIndexProperty, SubAddressProperty));
        }

        private void AddRegisterIdRule()
        {
            var rule = new Lambda(RegisterIdProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // With a resolved register: refresh the word-count choices, then, unless
                // WordCountIsSet, compute WordCount. Non-string types take AddrCount when RegCount
                // > 0, else GetWordCount of register width and type; strings keep their count if
                // it is offered, else take the first choice. Example: a String on a Word register
                // with WordCount 100 gets 1, the first of 1..64.
                if (info.RegInfo != null)
                {
                    RefreshWordCounts(info.WordCountCollection, info.DataType, info.RegInfo.AddressWidth);
                    if (!info.WordCountIsSet)
                    {
                        if (info.DataType != DataType.String)
                        {
                            if (info.RegCount > 0)
                            {
                                t.AddOutValue(WordCountProperty, info.AddrCount);
                            }
                            else
                            {
                                t.AddOutValue(WordCountProperty, GetWordCount(info.RegInfo.AddressWidth, info.DataType));
                            }
                        }
                        else if (!info.WordCountCollection.Contains(info.WordCount))
                        {
                            t.AddOutValue(WordCountProperty, info.WordCountCollection[0]);
                        }
                    }
                }
                // RegCountOutput and RegName are derived getters with no property of their own, so
                // their changes are raised by name.
                info.OnPropertyChanged("RegCountOutput");
                info.OnPropertyChanged("RegName");
            });
            rule.AffectedProperties.Add(WordCountProperty);
            BusinessRules.AddRule(rule);
            BusinessRules.AddRule(new Dependency(RegisterIdProperty, SubAddressIndexProperty, NewSubAddressIndexProperty, SubAddressProperty));
        }

        private void AddDataTypeRule()
        {
            // Same word-count recalculation as the RegisterId rule, run when DataType changes;
            // only RegCountOutput is raised afterwards.
            var rule = new Lambda(DataTypeProperty, t =>
            {
                var info = t.Target as AddressInfo;
                if (info.RegInfo != null)
                {
                    RefreshWordCounts(info.WordCountCollection, info.DataType, info.RegInfo.AddressWidth);
                    if (!info.WordCountIsSet)
                    {
                        if (info.DataType != DataType.String)
                        {
                            if (info.RegCount > 0)
                            {
                                t.AddOutValue(WordCountProperty, info.AddrCount);
                            }
                            else
                            {
                                t.AddOutValue(WordCountProperty, GetWordCount(info.RegInfo.AddressWidth, info.DataType));
                            }
                        }
                        else if (!info.WordCountCollection.Contains(info.WordCount))
                        {
                            t.AddOutValue(WordCountProperty, info.WordCountCollection[0]);
                        }
                    }
                }
                info.OnPropertyChanged("RegCountOutput");
            });
            rule.AffectedProperties.Add(WordCountProperty);
            BusinessRules.AddRule(rule);
        }

        private void AddUseAddressReferenceRule()
        {
            var rule = new Lambda(UseAddressReferenceProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // Switching the reference on with none present creates a default child address
                // carrying this address's Speed.
                if (info.UseAddressReference && info.AddressReference == null)
                {
                    var tempAddr = CreateAsChild();
                    tempAddr.Speed = info.Speed;
                    t.AddOutValue(AddressReferenceProperty, tempAddr);
                }
            });
            rule.AffectedProperties.Add(AddressReferenceProperty);
            BusinessRules.AddRule(rule);
        }

        private void AddAddressReferenceRule()
        {
            var rule = new Lambda(AddressReferenceProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // A used reference needs non-empty text and must be valid by its own rules.
                if (info.UseAddressReference)
                {
                    if (info.AddressReference == null
                        || info.AddressReference.Abbreviation == string.Empty
                        || !info.AddressReference.IsSelfValid)
                    {
                        t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
                    }
                }
                // A bit address given as reference is turned into a word address on the spot; the
                // change reaches OnChildChanged through the child relationship.
                if (info.AddressReference != null && info.AddressReference.AddressType == AddressType.Bit)
                {
                    info.AddressReference.AddressType = AddressType.Word;
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddRegCountRule()
        {
            var rule = new Lambda(RegCountProperty, t =>
            {
                // Same word-count recalculation as the RegisterId rule, run when RegCount changes,
                // since AddrCount scales with RegCount.
                var info = t.Target as AddressInfo;
                if (info.RegInfo != null)
                {
                    RefreshWordCounts(info.WordCountCollection, info.DataType, info.RegInfo.AddressWidth);
                    if (!info.WordCountIsSet)
                    {
                        if (info.DataType != DataType.String)
                        {
                            if (info.RegCount > 0)
                            {
                                t.AddOutValue(WordCountProperty, info.AddrCount);
                            }
                            else
                            {
                                t.AddOutValue(WordCountProperty, GetWordCount(info.RegInfo.AddressWidth, info.DataType));
                            }
                        }
                        else if (!info.WordCountCollection.Contains(info.WordCount))
                        {
                            t.AddOutValue(WordCountProperty, info.WordCountCollection[0]);
                        }
                    }
                }
                info.OnPropertyChanged("RegCountOutput");
            });
            rule.AffectedProperties.Add(WordCountProperty);
            BusinessRules.AddRule(rule);
        }

        private void AddFormulaRegisterIdRule()
        {
            BusinessRules.AddRule(new Lambda(FormulaRegisterIdProperty, t =>
            {
                var info = t.Target as AddressInfo;
                // Only referenced recipe addresses are checked: an empty formula id and a formula
                // the project's FormulaService does not know each add an error.
                if (!info.IsReferenced || !info.IsRecipeDevice)
                    return;

                if (info.FormulaRegisterId.Id.IsEmpty())
                {
                    t.AddErrorResult(FormulaRegisterIdProperty,
                        StringParser.Parse("${res:Address.FormulaAddressIsNotSelectedMessage}"));
                    return;
                }

                if (!info.ProjectContext.Services.FormulaService.Exists(info.FormulaRegisterId.Id))
                {
                    t.AddErrorResult(FormulaRegisterIdProperty, AddressChecker.GetFormulaNotExistsMessage());
                }
            }));

            // Changing the device rechecks the formula key, so moving onto or off the recipe
            // device updates its errors.
            BusinessRules.AddRule(new Dependency(DeviceIdProperty, FormulaRegisterIdProperty));
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Nested addresses are part of this address's text, so an edit inside the station or
            // reference address rechecks the related rule and rebuilds both texts; an edit inside
            // the variable sub-index goes through PropertyHasChanged, which does the same for it.
            if (ReferenceEquals(e.ChildObject, StationAddress))
            {
                CheckRules(StationAddressProperty);
                UpdateAbbreviation();
                UpdateDeviceAbbreviation();
                OnPropertyChanged(StationAddressProperty.Name);
            }
            if (ReferenceEquals(e.ChildObject, AddressReference))
            {
                CheckRules(AddressReferenceProperty);
                UpdateAbbreviation();
                UpdateDeviceAbbreviation();
                OnPropertyChanged(AddressReferenceProperty.Name);
            }
            if (ReferenceEquals(e.ChildObject, NewSubAddressIndex))
            {
                PropertyHasChanged(NewSubAddressIndexProperty);
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == AbbreviationProperty.Name)
            {
                // The location shown for this address is its Abbreviation, so that change is
                // forwarded under LocationService's property name.
                OnPropertyChanged(LocationService.LocationPropertyName);
            }
            else if (propertyName == "Register")
            {
                // "Register" is raised by the Register setter; a new register brings new limits,
                // so the address fields and the tag name are rechecked.
                CheckRulesAndNotifyChanged(MainAddressProperty);
                CheckRulesAndNotifyChanged(SubAddressProperty);
                CheckRulesAndNotifyChanged(SubAddressIndexProperty);
                CheckRulesAndNotifyChanged(NewSubAddressIndexProperty);
                CheckRulesAndNotifyChanged(TagNameProperty);
            }
            else if (propertyName == DeviceIdProperty.Name)
            {
                // A new device may start or stop being a variable-tag device, which affects the
                // DataType and WordOffset rules.
                RefreshIsVariableTagDevice();
                CheckRulesAndNotifyChanged(DataTypeProperty);
                CheckRulesAndNotifyChanged(WordOffsetProperty);
            }
            else if (propertyName == TagNameProperty.Name)
            {
                // A tag name change is also announced as a DeviceId change before DataType and
                // WordOffset are rechecked.
                OnPropertyChanged(DeviceIdProperty);
                CheckRulesAndNotifyChanged(DataTypeProperty);
                CheckRulesAndNotifyChanged(WordOffsetProperty);
            }
            else if (propertyName == UseTagByteReferenceProperty.Name)
            {
                // Tag byte reference changes what TagName and WordOffset may hold, so both are
                // rechecked.
                CheckRulesAndNotifyChanged(TagNameProperty);
                CheckRulesAndNotifyChanged(WordOffsetProperty);
            }
        }

        public bool IsEmpty
        {
            // An address with no text counts as empty; the Abbreviation rule raises this property.
            get { return string.IsNullOrEmpty(Abbreviation); }
        }

        public bool IsNull
        {
            get { return IsEmpty; }
        }

        public AddressLabelInfo AddressLabelInfo
        {
            get
            {
                // Fetched from the current label library through AppService on every read; null
                // when there is no library or no such label, and callers here test for null before
                // using it.
                var lib = AppService.Invoke<AddressLabelLibInfo>("GetCurrentAddressLabelLib");
                return (lib != null) ? lib.AddressLabels.GetAddressLabel(AddressLabelId) : null;
            }
        }

        public AddressDeviceInfo LocalDeviceInfo
        {
            get { return _localDeviceInfo; }
            set
            {
                // Setting local device info also sets DeviceId from it, or Guid.Empty when
                // cleared, with LoadProperty, so the DeviceIsEnable and label write locks do not
                // apply; the object is marked dirty by hand and the DeviceId rules are then run.
                _localDeviceInfo = value;

                var deviceId = LocalDeviceInfo?.DeviceId ?? Guid.Empty;
                LoadProperty(DeviceIdProperty, deviceId);
                MarkDirty();
                CheckRulesAndNotifyChanged(DeviceIdProperty);
            }
        }

        public AddressDeviceInfo DeviceInfo
        {
            get
            {
                // Local info wins. Otherwise the device manager is asked only once the project
                // state is Connected or later; before that the property is null, and register
                // lists and station bounds stay as they were.
                return (LocalDeviceInfo == null &&
                        AppService.Invoke<ProjectState>("ProjectService.GetProjectState") >= ProjectState.Connected)
                    ? IoC.Resolve<IAddressDeviceManager>().GetAddressDeviceInfo(DeviceId)
                    : LocalDeviceInfo;
            }
        }

        /// <summary>
        /// When set, RefreshRegisters lists only the register with this id, and CanWriteProperty
        /// locks SysRegIsEnabled.
        /// </summary>
        public uint? SpecifiedRegisterId
        {
            get;
            set;
        }

        public IRegisterInfo RegInfo
        {
            // Recomputed on every read, so code that reads it several times repeats the lookup
            // each time.
            get { return GetRegInfo(); }
        }

        private IRegisterInfo GetRegInfo()
        {
            // In a connected project without local info, the recipe device resolves through the
            // project's formula registers by FormulaRegisterId, and every other device through the
            // device manager with the bit flag.
            if (LocalDeviceInfo == null &&
                AppService.Invoke<ProjectState>("ProjectService.GetProjectState") >= ProjectState.Connected)
            {
                if (IsRecipeDevice && ProjectContext != null)
                {
                    return ProjectContext.Services.FormulaService.FormulaRegisters.FirstOrDefault(t => t.Key == FormulaRegisterId);
                }

                return IoC
                    .Resolve<IAddressDeviceManager>()
                    .GetRegisterInfo(DeviceId, RegisterId,
                        AddressType == AddressType.Bit && !UseByteReference);
            }
            if (LocalDeviceInfo != null)
            {
                // With local info, bit addresses without byte reference match a Bit-width register
                // and everything else a Word or DWord one with the same RegisterId. With neither
                // source the result is null.
                if (AddressType == AddressType.Bit && !UseByteReference)
                {
                    return (LocalDeviceInfo.Registers.FirstOrDefault(
                        t => (t.Id == RegisterId && t.AddressWidth == AddressWidthType.Bit)));
                }
                return
                    (LocalDeviceInfo.Registers.FirstOrDefault(
                        t =>
                            (t.Id == RegisterId &&
                             (t.AddressWidth == AddressWidthType.Word ||
                              t.AddressWidth == AddressWidthType.DWord))));
            }
            return null;
        }

        public string RegName
        {
            get
            {
                var sb = new StringBuilder();
                if (RegInfo != null)
                {
                    // Register name, ".B" for byte-referenced bit addresses, then the sub-index:
                    // its constant value in the register's sub-index radix, or "_" followed by the
                    // variable sub-index address's text.
                    sb.Append(RegInfo.Name);
                    sb.Append(AddressType == AddressType.Bit && UseByteReference ? ".B" : string.Empty);
                    sb.Append(RegInfo.HasSubIndex
                        ? (NewSubAddressIndexType == NumberType.Constant
                            ? AddressHelper.GetAddressHexValue(SubAddressIndex, RegInfo.SubIndexType)
                            : "_" + NewSubAddressIndex.Abbreviation)
                        : string.Empty);
                }
                return sb.ToString();
            }
        }

        public string RegAddr
        {
            get
            {
                var sb = new StringBuilder();
                if (RegInfo != null)
                {
                    // Main address in the register's radix, then "." and the sub-address for
                    // byte-referenced bit addresses or registers with a sub-address.
                    sb.Append(AddressHelper.GetAddressHexValue(MainAddress, RegInfo.MainType));
                    sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? "." : string.Empty);
                    sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(SubAddress, RegInfo.SubType) : string.Empty);
                }
                return sb.ToString();
            }
        }

        public string StationText
        {
            get
            {
                // Under a station reference the nested address's text is shown instead of a
                // number.
                if (!UseStationReference)
                {
                    return StationNO.ToString(global::System.Globalization.CultureInfo.CurrentCulture);
                }
                else
                {
                    return StationAddress.Abbreviation;
                }
            }
        }

        public HexType? SubIndexType
        {
            get
            {
                // Each range getter below resolves the register again and returns null when none
                // resolves.
                var info = GetRegInfo();
                return info == null ? null : info.SubIndexType;
            }
        }

        public uint? SubIndexMin
        {
            get
            {
                var info = GetRegInfo();
                return info == null ? null : info.SubIndexMin;
            }
        }

        public uint? SubIndexMax
        {
            get
            {
                var info = GetRegInfo();
                return info == null ? null : info.SubIndexMax;
            }
        }

        public HexType? MainAddrType
        {
            get
            {
                var info = GetRegInfo();
                return info == null ? null : info.MainType;
            }
        }

        public uint? MainAddrMin
        {
            get
            {
                var info = GetRegInfo();
                return info == null ? null : info.MinAddress;
            }
        }

        public uint? MainAddrMax
        {
            get
            {
                var info = GetRegInfo();
                return info == null ? null : info.MaxAddress;
            }
        }

        public HexType? SubAddrType
        {
            get
            {
                var info = GetRegInfo();
                return info == null ? null : info.SubType;
            }
        }

        public uint? SubAddrMin
        {
            get
            {
                var info = GetRegInfo();
                // Sub-addresses start at 0 whenever a register resolves.
                return info == null ? null : 0;
            }
        }

        public uint? SubAddrMax
        {
            get
            {
                var info = GetRegInfo();
                // An InvalidOperationException from AddressHelper.GetMaxSubAddress is reported as
                // no limit (null).
                try
                {
                    return info == null ? null : AddressHelper.GetMaxSubAddress(AddressType, UseByteReference,
                        info.AddressWidth, info.SubAddrLen);
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }

        public ObservableCollection<RegisterInfo> RegisterCollection
        {
            // Created on first use because the backing fields are not serialized; OnDeserialized
            // refills both lists after deserialization.
            get { return _registerCollection ?? (_registerCollection = new ObservableCollection<RegisterInfo>()); }
        }

        public ObservableCollection<int> WordCountCollection
        {
            get { return _wordCountCollection ?? (_wordCountCollection = new ObservableCollection<int>()); }
        }

        public int AddrCount
        {
            get
            {
                // Bit-width registers and RegCount 0 give 0. Otherwise the per-register word count
                // times RegCount: e.g. if GetWordCount returns 2 and RegCount is 3, the result is
                // 6.
                var addressCount = 0;
                if (RegInfo != null)
                {
                    if (RegInfo.AddressWidth != AddressWidthType.Bit)
                    {
                        if (RegCount > 0)
                        {
                            addressCount = Convert.ToInt32(
                                GetWordCount(RegInfo.AddressWidth, DataType) * RegCount);
                        }
                    }
                }
                return addressCount;
            }
        }

        public int RegCountOutput
        {
            get
            {
                // Registers one value occupies: on Word registers Bit, UShort and Real take 1,
                // Int, UInt, Long and ULong 2, LLong 4; on DWord registers all take 1 except LLong
                // with 2; other types and Bit-width registers give 0.
                var regCount = 0;
                if (RegInfo != null)
                {
                    if (RegInfo.AddressWidth == AddressWidthType.Word)
                    {
                        switch (DataType)
                        {
                            case DataType.Bit:
                                regCount = 1;
                                break;
                            case DataType.UShort:
                                regCount = 1;
                                break;
                            case DataType.Int:
                                regCount = 2;
                                break;
                            case DataType.UInt:
                                regCount = 2;
                                break;
                            case DataType.Real:
                                regCount = 1;
                                break;
                            case DataType.Long:
                                regCount = 2;
                                break;
                            case DataType.ULong:
                                regCount = 2;
                                break;
                            case DataType.LLong:
                                regCount = 4;
                                break;
                            default:
                                break;
                        }
                    }
                    else if (RegInfo.AddressWidth == AddressWidthType.DWord)
                    {
                        switch (DataType)
                        {
                            case DataType.Bit:
                                regCount = 1;
                                break;
                            case DataType.UShort:
                                regCount = 1;
                                break;
                            case DataType.Int:
                                regCount = 1;
                                break;
                            case DataType.UInt:
                                regCount = 1;
                                break;
                            case DataType.Real:
                                regCount = 1;
                                break;
                            case DataType.Long:
                                regCount = 1;
                                break;
                            case DataType.ULong:
                                regCount = 1;
                                break;
                            case DataType.LLong:
                                regCount = 2;
                                break;
                            default:
                                break;
                        }
                    }
                }

                return regCount;
            }
        }

        /// <summary>
        /// Plain properties; neither the loaders nor Save copy them.
        /// </summary>
        public DataTypeCase? DataTypeCase { get; set; }
        public Guid IgnoredDeviceId { get; set; }
        public List<Guid> IgnoredDeviceIdLists { get; set; }

        public bool ShowRecipeDevice
        {
            get { return _showRecipeDevice; }
            set { _showRecipeDevice = value; }
        }

        public bool HasSubAddr
        {
            // Reuses the SubAddress read check, so it is true exactly when the sub-address field
            // is shown; PropertyHasChanged raises it whenever that may change.
            get { return CanReadProperty(SubAddressProperty); }
        }

        public static void RefreshRegisters(AddressDeviceInfo deviceInfo, ObservableCollection<RegisterInfo> registerCollection, bool bitORword)
        {
            // Lists without an id restriction.
            RefreshRegisters(deviceInfo, null, registerCollection, bitORword);
        }

        public static void RefreshRegisters(AddressDeviceInfo deviceInfo, uint? specifiedRegisterId, ObservableCollection<RegisterInfo> registerCollection, bool bitORword)
        {
            // A null device or list leaves the list untouched. bitORword true keeps Bit-width
            // registers; false keeps Word, DWord and Custom ones; a specified id narrows the
            // result further to that single register.
            if (deviceInfo != null && registerCollection != null)
            {
                var tempCollection = new List<RegisterInfo>();
                foreach (var reg in deviceInfo.Registers)
                {
                    if (bitORword)
                    {
                        if (reg.AddressWidth == AddressWidthType.Bit)
                        {
                            if (specifiedRegisterId != null)
                            {
                                if ((reg.Id == specifiedRegisterId) && (specifiedRegisterId != null))
                                {
                                    tempCollection.Add(reg);
                                }
                            }
                            else
                            {
                                tempCollection.Add(reg);
                            }
                        }
                    }
                    else
                    {
                        if (reg.AddressWidth == AddressWidthType.Word || reg.AddressWidth == AddressWidthType.DWord
                            || reg.AddressWidth == AddressWidthType.Custom)
                        {
                            if (specifiedRegisterId != null)
                            {
                                if ((reg.Id == specifiedRegisterId) && (specifiedRegisterId != null))
                                {
                                    tempCollection.Add(reg);
                                }
                            }
                            else
                            {
                                tempCollection.Add(reg);
                            }
                        }
                    }
                }
                // The list is rebuilt only when the filtered registers differ in count, order or
                // instance, so refreshing an unchanged list raises no Clear and Add notifications
                // and a bound selection is not reset.
                var isSame = tempCollection.Count == registerCollection.Count;
                if (isSame)
                {
                    for (var i = 0; i < tempCollection.Count; i++)
                    {
                        if (!ReferenceEquals(tempCollection[i], registerCollection[i]))
                        {
                            isSame = false;
                            break;
                        }
                    }
                }
                if (!isSame)
                {
                    registerCollection.Clear();
                    foreach (var reg in tempCollection)
                    {
                        registerCollection.Add(reg);
                    }
                }
            }
        }

        public static void RefreshWordCounts(ObservableCollection<int> wordCountCollection, DataType dataType, IRegisterInfo regInfo)
        {
            if (regInfo != null)
            {
                RefreshWordCounts(wordCountCollection, dataType, regInfo.AddressWidth);
            }
        }

        public static void RefreshWordCounts(ObservableCollection<int> wordCountCollection, DataType dataType, AddressWidthType addressWidth)
        {
            // A null list is ignored. Strings on Word registers offer 1 to 64 words; on DWord
            // registers the even counts 2 to 64, 32 entries; on Bit or other widths the list is
            // left as is. Every other data type offers 1, 2 and 4.
            if (wordCountCollection != null)
            {
                if (dataType == DataType.String)
                {
                    switch (addressWidth)
                    {
                        case AddressWidthType.Bit:
                            break;
                        case AddressWidthType.Word:
                            // Only the entry count is compared, so a list of the right length is
                            // kept as it is; e.g. moving from the 32-entry DWord string list to a
                            // Word register rebuilds, while a second refresh on Word keeps the 64
                            // entries.
                            if (wordCountCollection.Count != 64)
                            {
                                wordCountCollection.Clear();
                                for (int i = 1; i <= 64; i++)
                                {
                                    wordCountCollection.Add(i);
                                }
                            }
                            break;
                        case AddressWidthType.DWord:
                            if (wordCountCollection.Count != 32)
                            {
                                wordCountCollection.Clear();
                                for (int i = 2; i <= 64; i += 2)
                                {
                                    wordCountCollection.Add(i);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    return;
                }
                // Non-string types always end up with 1, 2 and 4; e.g. switching an address from
                // String to Int replaces the 64 string counts with these three.
                if (wordCountCollection.Count != 3)
                {
                    wordCountCollection.Clear();
                    wordCountCollection.Add(1);
                    wordCountCollection.Add(2);
                    wordCountCollection.Add(4);
                }
            }
        }

        public static int GetWordCount(AddressWidthType addrWidth, DataType dataType)
        {
            // Word count of the data type divided by that of the register width, at least 1;
            // integer division truncates. Example: counts 2 and 1 give 2, counts 1 and 2 give 1,
            // counts 3 and 2 give 1.
            var count = addrWidth.GetWordCount();
            var dataWordCount = dataType.GetWordCount();
            return dataWordCount >= count ? dataWordCount / count : 1;
        }

        public int GetRegisterCount()
        {
            // Throws when no register resolves, so a device and register must be resolvable first.
            if (RegInfo == null)
            {
                throw new InvalidOperationException("寄存器不存在。");
            }

            return AddressHelper.GetRegisterCount(this, RegInfo.AddressWidth);
        }

        private string GetRegAbbr()
        {
            var sb = new StringBuilder();
            if (RegInfo != null)
            {
                // The reference's text is rebuilt first so this text embeds a current one; this
                // recurses through chains of nested references.
                if (AddressReference != null)
                {
                    AddressReference.UpdateAbbreviation();
                }
                // Form: name, optional ".B", sub-index and ":", then main[.sub], with an active
                // reference wrapping the address part. Example: register name N with no sub-index,
                // main text M, reference text R and UseOffset with Offset 2 gives "N(M+R+2)".
                sb.Append(RegInfo.Name);
                sb.Append(AddressType == AddressType.Bit && UseByteReference ? ".B" : string.Empty);
                sb.Append(RegInfo.HasSubIndex
                    ? (NewSubAddressIndexType == NumberType.Constant
                        ? AddressHelper.GetAddressHexValue(SubAddressIndex, RegInfo.SubIndexType)
                        : "_" + NewSubAddressIndex?.Abbreviation)
                    : string.Empty);
                sb.Append(RegInfo.HasSubIndex ? ":" : string.Empty);
                // Parentheses, the reference and the offset appear only while UseAddressReference
                // is on and the reference has non-empty text; the offset also needs UseOffset.
                sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(AddressReference.Abbreviation) ? "(" : string.Empty);
                sb.Append(AddressHelper.GetAddressHexValue(MainAddress, RegInfo.MainType));
                sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? "." : string.Empty);
                sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(SubAddress, RegInfo.SubType) : string.Empty);
                sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(AddressReference.Abbreviation) ? "+" : string.Empty);
                sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(AddressReference.Abbreviation) ? AddressReference.Abbreviation : string.Empty);
                sb.Append(UseAddressReference && UseOffset && AddressReference != null && !string.IsNullOrEmpty(AddressReference.Abbreviation) ? "+" + Offset.ToString() : string.Empty);
                sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(AddressReference.Abbreviation) ? ")" : string.Empty);
            }
            return sb.ToString();
        }

        public string GetRegAbbreviation(uint n)
        {
            // The overloads default the label-name limit to 13 characters, isLast to false, and
            // the per-element word count to GetWordCount of the register width and data type, or 0
            // without a register.
            return GetRegAbbreviation(n, 13);
        }


        public string GetRegAbbreviation(uint n, bool isLast)
        {
            return GetRegAbbreviation(n, 13, isLast);
        }

        public string GetRegAbbreviation(uint n, int maxLabelNameLength)
        {
            return GetRegAbbreviation(n, maxLabelNameLength, false);
        }

        public string GetRegAbbreviation(uint n, int maxLabelNameLength, bool isLast)
        {
            var wordCount = RegInfo == null ? 0 : GetWordCount(RegInfo.AddressWidth, DataType);
            return GetRegAbbreviation(n, maxLabelNameLength, isLast, wordCount);
        }

        public string GetRegAbbreviation(uint n, int maxLabelNameLength, bool isLast, int regWordCount)
        {
            // Returns the text of the n-th element of a run starting at this address, where n = 0
            // is this address itself; isLast points at the element's last word instead of its
            // first.
            string tempstr = null;
            if (IsTagDevice)
            {
                // Tag devices number elements by appending MainAddress + n in decimal to TagName,
                // e.g. tag T with MainAddress 2 gives T2 for n = 0 and T5 for n = 3.
                if (n == 0)
                {
                    //变量标签
                    return  string.Format("{0}{1}",TagName,MainAddress);
                }
                return string.Format("{0}{1}", TagName, (MainAddress + n));
            }
            if (n == 0)
            {
                tempstr = GetTruncatedAbbreviation(maxLabelNameLength);
            }
            else
            {
                var sb = new StringBuilder();
                // Label names of maxLength characters or more are cut to maxLength - 3 characters
                // plus "..."; limits below 4 count as 4.
                var maxLength = maxLabelNameLength < 4 ? 4 : maxLabelNameLength;
                if (IsLabelAddress && AddressLabelInfo != null)
                {
                    sb.Append((AddressLabelInfo.Name.Length >= maxLength)
                        ? AddressLabelInfo.Name.Substring(0, maxLength - 3) + "..."
                        : AddressLabelInfo.Name);
                    sb.Append("[");
                }

                if (RegInfo != null)
                {
                    var addrRefAbbr = string.Empty;
                    if (AddressReference != null)
                    {
                        addrRefAbbr = AddressReference.GetTruncatedAbbreviation(maxLabelNameLength);
                    }
                    sb.Append(RegInfo.Name);
                    sb.Append(AddressType == AddressType.Bit && UseByteReference ? ".B" : string.Empty);
                    sb.Append(RegInfo.HasSubIndex
                        ? (NewSubAddressIndexType == NumberType.Constant
                            ? AddressHelper.GetAddressHexValue(SubAddressIndex, RegInfo.SubIndexType)
                            : "_" + NewSubAddressIndex.Abbreviation)
                        : string.Empty);
                    sb.Append(RegInfo.HasSubIndex ? ":" : string.Empty);
                    sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                        ? "("
                        : string.Empty);
                    // Bit addresses step bit by bit: the sub-address carries into the main address
                    // at the register's width.
                    if (AddressType == AddressType.Bit)
                    {
                        switch (RegInfo.AddressWidth)
                        {
                            case AddressWidthType.Bit:
                                // Bit registers without a sub-address just add n to the main
                                // address. With one, the sub-address wraps at 2^SubAddrLen: with
                                // SubAddrLen 4, SubAddress 14 and n 3 give 17, so sub-address 1 on
                                // main address + 1.
                                if (!RegInfo.HasSubAddr)
                                {
                                    sb.Append(AddressHelper.GetAddressHexValue(MainAddress + n, RegInfo.MainType));
                                    sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? "." : string.Empty);
                                    sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(SubAddress, RegInfo.SubType) : string.Empty);
                                }
                                else
                                {
                                    var tempMainAddress = MainAddress;
                                    var tempSubAddress = SubAddress + n;
                                    var subAddrModulus = Convert.ToUInt32(Math.Pow(2, RegInfo.SubAddrLen));
                                    while (tempSubAddress >= subAddrModulus)
                                    {
                                        tempSubAddress -= subAddrModulus;
                                        tempMainAddress++;
                                    }
                                    sb.Append(AddressHelper.GetAddressHexValue(tempMainAddress, RegInfo.MainType));
                                    sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? "." : string.Empty);
                                    sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(tempSubAddress, RegInfo.SubType) : string.Empty);
                                }
                                break;
                            // Bits inside Word registers wrap every 16: SubAddress 10 and n 9 give
                            // 19, so bit 3 of the next main address. DWord registers wrap every 32
                            // the same way.
                            case AddressWidthType.Word:
                                var wordMainAddress = MainAddress;
                                var wordSubAddress = SubAddress + n;
                                var wordSubAddrModulus = 16u;
                                {
                                    while (wordSubAddress >= wordSubAddrModulus)
                                    {
                                        wordSubAddress -= wordSubAddrModulus;
                                        wordMainAddress++;
                                    }

                                    sb.Append(AddressHelper.GetAddressHexValue(wordMainAddress, RegInfo.MainType));
                                    sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? "." : string.Empty);
                                    sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(wordSubAddress, RegInfo.SubType) : string.Empty);
                                }
                                break;
                            case AddressWidthType.DWord:
                                var dwordMainAddress = MainAddress;
                                var dwordSubAddress = SubAddress + n;
                                var dwordSubAddrModulus = 32u;
                                {
                                    while (dwordSubAddress >= dwordSubAddrModulus)
                                    {
                                        dwordSubAddress -= dwordSubAddrModulus;
                                        dwordMainAddress++;
                                    }

                                    sb.Append(AddressHelper.GetAddressHexValue(dwordMainAddress, RegInfo.MainType));
                                    sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? "." : string.Empty);
                                    sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(dwordSubAddress, RegInfo.SubType) : string.Empty);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        var pointSize = 1; // 根据地址类型计算一个地址占用几个数据寄存器

                        switch (RegInfo.MainAddressingMode)
                        {
                            case AddressingModeType.Bit:
                                pointSize = 1;
                                break;
                            case AddressingModeType.Word:
                                pointSize = 2;
                                break;
                            case AddressingModeType.DWord:
                                pointSize = 4;
                                break;
                            case AddressingModeType.QWord:
                                pointSize = 8;
                                break;
                            case AddressingModeType.Double:
                                pointSize = 1;
                                break;
                            default:
                                break;
                        }

                        // An explicit word count wins, then WordCount, then 1.
                        var wordCount = regWordCount == 0 ? (WordCount == 0 ? 1 : WordCount) : regWordCount;

                        // Element n lies wordCount * 2 / pointSize * n past the main address,
                        // evaluated left to right with integer division, and isLast adds wordCount
                        // - 1. Example: main 100, wordCount 2, Word addressing (pointSize 2), n 3
                        // gives 100 + 2 * 2 / 2 * 3 = 106, or 107 with isLast.
                        var tmpAddr = Convert.ToUInt32(MainAddress +
                                                       wordCount * 2 / pointSize * n + (isLast ? (wordCount - 1) : 0));
                        sb.Append(AddressHelper.GetAddressHexValue(tmpAddr, RegInfo.MainType));

                        sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? "." : string.Empty);
                        sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(SubAddress, RegInfo.SubType) : string.Empty);
                    }
                    sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                        ? "+"
                        : string.Empty);
                    sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                        ? addrRefAbbr
                        : string.Empty);
                    sb.Append(UseAddressReference && UseOffset && AddressReference != null ? "+" + Offset.ToString() : string.Empty);
                    sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                        ? ")"
                        : string.Empty);
                }
                if (IsLabelAddress && AddressLabelInfo != null)
                {
                    sb.Append("]");
                }
                tempstr = sb.ToString();
            }
            return tempstr;
        }

        public AddressInfo GetNextAddress(uint n)
        {
            // n = 0 returns this instance itself, not a copy; every other n returns a clone with a
            // new Id moved n elements on.
            AddressInfo addr = null;
            if (n == 0)
            {
                addr = this;
            }
            else
            {
                addr = Clone();
                // IsLabelAddress is cleared before the address fields are written, because
                // CanWriteProperty locks MainAddress and SubAddress on label addresses.
                addr.IsLabelAddress = false;
                if (RegInfo != null)
                {
                    // Same carrying arithmetic as GetRegAbbreviation, applied to the clone's
                    // fields; with no register the clone keeps this address's values apart from
                    // the label flag.
                    if (AddressType == AddressType.Bit)
                    {
                        switch (RegInfo.AddressWidth)
                        {
                            case AddressWidthType.Bit:
                                if (!RegInfo.HasSubAddr)
                                {
                                    addr.MainAddress += n;
                                }
                                else
                                {
                                    var tempMainAddress = MainAddress;
                                    var tempSubAddress = SubAddress + n;
                                    var subAddrModulus = Convert.ToUInt32(Math.Pow(2, RegInfo.SubAddrLen));
                                    while (tempSubAddress >= subAddrModulus)
                                    {
                                        tempSubAddress -= subAddrModulus;
                                        tempMainAddress++;
                                    }
                                    addr.MainAddress = tempMainAddress;
                                    if (AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr)
                                    {
                                        addr.SubAddress = tempSubAddress;
                                    }
                                }
                                break;
                            case AddressWidthType.Word:
                                var wordMainAddress = MainAddress;
                                var wordSubAddress = SubAddress + n;
                                var wordSubAddrModulus = 16u;
                                {
                                    while (wordSubAddress >= wordSubAddrModulus)
                                    {
                                        wordSubAddress -= wordSubAddrModulus;
                                        wordMainAddress++;
                                    }

                                    addr.MainAddress = wordMainAddress;
                                    if (AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr)
                                    {
                                        addr.SubAddress = wordSubAddress;
                                    }
                                }
                                break;
                            case AddressWidthType.DWord:
                                var dwordMainAddress = MainAddress;
                                var dwordSubAddress = SubAddress + n;
                                var dwordSubAddrModulus = 32u;
                                {
                                    while (dwordSubAddress >= dwordSubAddrModulus)
                                    {
                                        dwordSubAddress -= dwordSubAddrModulus;
                                        dwordMainAddress++;
                                    }

                                    addr.MainAddress = dwordMainAddress;
                                    if (AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr)
                                    {
                                        addr.SubAddress = dwordSubAddress;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        var pointSize = 1; // 根据地址类型计算一个地址占用几个数据寄存器

                        switch (RegInfo.MainAddressingMode)
                        {
                            case AddressingModeType.Bit:
                                pointSize = 1;
                                break;
                            case AddressingModeType.Word:
                                pointSize = 2;
                                break;
                            case AddressingModeType.DWord:
                                pointSize = 4;
                                break;
                            case AddressingModeType.QWord:
                                pointSize = 8;
                                break;
                            case AddressingModeType.Double:
                                pointSize = 1;
                                break;
                            default:
                                break;
                        }

                        // The element size comes from GetWordCount; the step then matches
                        // GetRegAbbreviation, e.g. main 100, word count 2, pointSize 2 and n 3
                        // move the clone's main address to 106.
                        var wordCount = RegInfo == null ? 0 : GetWordCount(RegInfo.AddressWidth, DataType);
                        wordCount = wordCount == 0 ? (WordCount == 0 ? 1 : WordCount) : wordCount;

                        addr.MainAddress += Convert.ToUInt32(wordCount * 2 / pointSize * n);
                    }
                }
            }
            return addr;
        }

        public List<string> GetRegAbbreviation(List<DataType> dt)
        {
            // The overloads default pts to 1, the label-name limit to 13, and wCount,
            // occupiedWordCount and mainAddresses to null.
            return GetRegAbbreviation(dt, 1);
        }

        public List<string> GetRegAbbreviation(List<DataType> dt, int pts)
        {
            return GetRegAbbreviation(dt, pts, 13);
        }

        public List<string> GetRegAbbreviation(List<DataType> dt, int pts, int maxLabelNameLength)
        {
            return GetRegAbbreviation(dt, null, pts, maxLabelNameLength);
        }

        public List<string> GetRegAbbreviation(List<DataType> dt, List<int> wCount, int pts, int maxLabelNameLength)
        {
            return GetRegAbbreviation(dt, wCount, pts, maxLabelNameLength, null);
        }

        public List<string> GetRegAbbreviation(List<DataType> dt, List<int> wCount, int pts, int maxLabelNameLength, [CanBeNull]List<int> occupiedWordCount, [CanBeNull]List<uint> mainAddresses = null)
        {
            // Returns one text per data type in dt for values laid out back to back from this
            // address; the result is null when no register resolves or the register is bit-width.
            // Element 0 uses the untruncated GetAbbreviation; later ones use truncated label and
            // reference texts.
            List<string> addrList = null;
            if (RegInfo != null)
            {
                var addrRefAbbr = string.Empty;
                if (AddressReference != null)
                {
                    addrRefAbbr = AddressReference.GetTruncatedAbbreviation(maxLabelNameLength);
                }
                if (RegInfo.AddressWidth != AddressWidthType.Bit)
                {
                    addrList = new List<string>();
                    // occupiedWordCount, when given, is cleared and then receives each element's
                    // size; mainAddresses is only appended to, never cleared.
                    occupiedWordCount?.Clear();
                    int offset = 0;
                    int aSum = 1;
                    int pointSize = 1;

                    switch (RegInfo.MainAddressingMode)
                    {
                        case AddressingModeType.Bit:
                            pointSize = 1;
                            break;

                        case AddressingModeType.Word:
                            pointSize = 2;
                            break;

                        case AddressingModeType.DWord:
                            pointSize = 4;
                            break;

                        case AddressingModeType.QWord:
                            pointSize = 8;
                            break;

                        case AddressingModeType.Double:
                            pointSize = 1;
                            break;

                        default:
                            break;
                    }

                    // Each element's offset is the running sum of the previous elements' GetA
                    // values divided by pointSize, times pts. Example: dt = [Int, UShort, Real],
                    // Word addressing (pointSize 2), pts 1, main 100: element 1 adds 4 / 2 = 2
                    // (main 102), element 2 adds 2 / 2 = 1 (main 103).
                    for (int i = 0; i < dt.Count; i++)
                    {
                        if (occupiedWordCount != null)
                        {
                            // Element sizes: Bit mode gives aSum * pts / 2, Word mode aSum / 2 *
                            // pts, DWord mode aSum / 4 * pts * 2, so an Int (aSum 4, pts 1) counts
                            // 2 in each. Other modes add nothing, so this list can end up shorter
                            // than dt.
                            aSum = GetA(dt, wCount, i, false);
                            switch (RegInfo.MainAddressingMode)
                            {
                                case AddressingModeType.Bit:
                                    occupiedWordCount.Add((aSum / pointSize) * pts / 2);
                                    break;

                                case AddressingModeType.Word:
                                    occupiedWordCount.Add((aSum / pointSize) * pts);
                                    break;

                                case AddressingModeType.DWord:
                                    occupiedWordCount.Add((aSum / pointSize) * pts * 2);
                                    break;

                                default:
                                    break;
                            }
                        }

                        if (i == 0)
                        {
                            addrList.Add(GetAbbreviation());
                            mainAddresses?.Add(MainAddress);
                        }
                        else
                        {
                            // The offset step uses the previous element's size, because element i
                            // starts where element i - 1 ends.
                            aSum = GetA(dt, wCount, i, true);
                            offset += (aSum / pointSize) * pts;
                            mainAddresses?.Add((uint)(MainAddress + offset));

                            var sb = new StringBuilder();
                            var maxLength = maxLabelNameLength < 4 ? 4 : maxLabelNameLength;
                            if (IsLabelAddress && AddressLabelInfo != null)
                            {
                                sb.Append((AddressLabelInfo.Name.Length >= maxLength)
                                    ? AddressLabelInfo.Name.Substring(0, maxLength - 3) + "..."
                                    : AddressLabelInfo.Name);
                                sb.Append("[");
                            }
                            sb.Append(RegInfo.Name);
                            sb.Append(AddressType == AddressType.Bit && UseByteReference ? ".B" : string.Empty);
                            sb.Append(RegInfo.HasSubIndex
                                ? (NewSubAddressIndexType == NumberType.Constant
                                    ? AddressHelper.GetAddressHexValue(SubAddressIndex, RegInfo.SubIndexType)
                                    : "_" + NewSubAddressIndex?.Abbreviation)
                                : string.Empty);
                            sb.Append(RegInfo.HasSubIndex ? ":" : string.Empty);
                            sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                                ? "("
                                : string.Empty);
                            sb.Append(
                                AddressHelper.GetAddressHexValue(Convert.ToUInt32(MainAddress + offset),
                                    RegInfo.MainType));

                            sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? "." : string.Empty);
                            sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(SubAddress, RegInfo.SubType) : string.Empty);

                            sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                                ? "+" + addrRefAbbr
                                : string.Empty);
                            sb.Append(UseAddressReference && UseOffset && Offset > 0 ? "+" + Offset.ToString() : string.Empty);
                            sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                                ? ")"
                                : string.Empty);
                            if (IsLabelAddress && AddressLabelInfo != null)
                            {
                                sb.Append("]");
                            }
                            addrList.Add(sb.ToString());
                        }
                    }
                }
            }
            return addrList;
        }

        /// <summary>
        /// Size figure of element i, or of element i - 1 when preIndex is set. Without wCount it
        /// follows the data type: 2 for Bit, UShort and Real, 4 for Int, UInt, Long and ULong, 8
        /// for LLong, 1 otherwise. With wCount it starts from the register width (2 Word, 4 DWord,
        /// else 1) and rises to wCount * 2 when that is larger: Word width with 3 words gives 6.
        /// </summary>
        private int GetA(List<DataType> dt, List<int> wCount, int i, bool preIndex)
        {
            var aSum = 1; // A%每次计算都会被累加到结果A(sum)中
            var tempIndex = preIndex ? i - 1 : i;
            if (wCount == null)
            {
                switch (dt[tempIndex])
                {
                    case DataType.Bit:
                        aSum = 2;
                        break;
                    case DataType.UShort:
                        aSum = 2;
                        break;
                    case DataType.Int:
                        aSum = 4;
                        break;
                    case DataType.UInt:
                        aSum = 4;
                        break;
                    case DataType.Real:
                        aSum = 2;
                        break;
                    case DataType.Long:
                        aSum = 4;
                        break;
                    case DataType.ULong:
                        aSum = 4;
                        break;
                    case DataType.LLong:
                        aSum = 8;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (RegInfo.AddressWidth)
                {
                    case AddressWidthType.Bit:
                        break;
                    case AddressWidthType.Word:
                        aSum = 2;
                        break;
                    case AddressWidthType.DWord:
                        aSum = 4;
                        break;
                    default:
                        break;
                }
                aSum = aSum > wCount[tempIndex] * 2 ? aSum : wCount[tempIndex] * 2; // 按64位计算方式计算Longlong型数据类型的A%波动
            }
            return aSum;
        }

        public string GetTruncatedAbbreviation(int maxLabelNameLength)
        {
            // Same text as GetRegAbbr, but the label name and the nested reference's text are cut
            // to the limit and the tag-device form is not used. Example: limit 13 and a
            // 16-character label name keep its first 10 characters plus "...".
            var sb = new StringBuilder();
            var maxLength = maxLabelNameLength < 4 ? 4 : maxLabelNameLength;
            if (IsLabelAddress && AddressLabelInfo != null)
            {
                sb.Append((AddressLabelInfo.Name.Length >= maxLength)
                    ? AddressLabelInfo.Name.Substring(0, maxLength - 3) + "..."
                    : AddressLabelInfo.Name);
                sb.Append("[");
            }

            if (RegInfo != null)
            {
                var addrRefAbbr = string.Empty;
                if (AddressReference != null)
                {
                    addrRefAbbr = AddressReference.GetTruncatedAbbreviation(maxLabelNameLength);
                }
                sb.Append(RegInfo.Name);
                sb.Append(AddressType == AddressType.Bit && UseByteReference ? ".B" : string.Empty);
                sb.Append(RegInfo.HasSubIndex
                    ? (NewSubAddressIndexType == NumberType.Constant
                        ? AddressHelper.GetAddressHexValue(SubAddressIndex, RegInfo.SubIndexType)
                        : "_" + NewSubAddressIndex.Abbreviation)
                    : string.Empty);
                sb.Append(RegInfo.HasSubIndex ? ":" : string.Empty);
                sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                    ? "("
                    : string.Empty);
                sb.Append(AddressHelper.GetAddressHexValue(MainAddress, RegInfo.MainType));

                sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? "." : string.Empty);
                sb.Append(AddressType == AddressType.Bit && UseByteReference || RegInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(SubAddress, RegInfo.SubType) : string.Empty);

                sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                    ? "+"
                    : string.Empty);
                sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                    ? addrRefAbbr
                    : string.Empty);
                sb.Append(UseAddressReference && UseOffset && AddressReference != null ? "+" + Offset.ToString() : string.Empty);
                sb.Append(UseAddressReference && AddressReference != null && !string.IsNullOrEmpty(addrRefAbbr)
                    ? ")"
                    : string.Empty);
            }
            if (IsLabelAddress && AddressLabelInfo != null)
            {
                sb.Append("]");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Copies the label's device and register fields past the write checks that lock them on
        /// label addresses, then re-runs the rules. It may only be called on label addresses.
        /// </summary>
        public void UpdateAddress(AddressLabelInfo addressLabel)
        {
            if (!IsLabelAddress)
            {
                throw new InvalidOperationException("无法对未使用地址标签的地址进行更新操作。");
            }
            var addr = addressLabel.AddressInfo;
            // The assignments run inside BypassPropertyChecks because CanWriteProperty locks these
            // fields on label addresses; rules and both texts are refreshed only after every field
            // is in place.
            using (BypassPropertyChecks)
            {
                DeviceId = addr.DeviceId;
                StationNO = addr.StationNO;
                UseStationReference = addr.UseStationReference;
                StationAddress = addr.StationAddress;
                UseByteReference = addr.UseByteReference;
                RegisterId = addr.RegisterId;
                SubAddressIndex = addr.SubAddressIndex;
                MainAddress = addr.MainAddress;
                SubAddress = addr.SubAddress;
            }
            CheckRules();
            UpdateAbbreviation();
            UpdateDeviceAbbreviation();
        }

        /// <summary>
        /// Shared comparer behind IsEqualTo; Equals and GetHashCode below defer to the base class
        /// rather than compare fields.
        /// </summary>
        public static readonly IEqualityComparer<AddressInfo> EqualityComparer = new AddressEqualityComparer();

        public bool IsEqualTo(AddressInfo other)
        {
            return EqualityComparer.Equals(this, other);
        }

        public bool Equals(AddressInfo other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Private so instances come from the DataPortal factory methods, which run Child_Create or
        /// Child_Fetch.
        /// </summary>
        private AddressInfo()
        { /* Require use of factory method */

        }

        [NotNull]
        public static AddressInfo CreateAsChild()
        {
            // Creates a new child through Child_Create: new Id, Word type, constant sub-index and
            // the default editor switches.
            return DataPortal.CreateChild<AddressInfo>();
        }

        protected override void Child_Create()
        {
            // Defaults are loaded with LoadProperty inside BypassPropertyChecks so no rules or
            // write checks run on a half-built object; base.Child_Create then runs the initial
            // rule check.
            using (BypassPropertyChecks)
            {
                LoadProperty(IdProperty, Guid.NewGuid());
                LoadProperty(AddressTypeProperty, AddressType.Word);
                LoadProperty(NewSubAddressIndexTypeProperty, NumberType.Constant);
                LoadDefaultControlState();
            }
            base.Child_Create();
        }

        private void LoadDefaultControlState()
        {
            // Everything visible, WordCount not editable, Speed and DataType editable, system
            // register enabled.
            LoadProperty(AddressLabelIsVisibleProperty, true);
            LoadProperty(UseStationReferenceIsVisibleProperty, true);
            LoadProperty(UseAddressReferenceIsVisibleProperty, true);
            WordCountIsEnabled = false;
            LoadProperty(WordCountIsVisibleProperty, true);
            SpeedIsEnabled = true;
            LoadProperty(SpeedIsVisibleProperty, true);
            DataTypeIsEnabled = true;
            LoadProperty(DataTypeIsVisibleProperty, true);
            LoadProperty(SysRegIsEnabledProperty, true);
            LoadProperty(SysRegIsVisibleProperty, true);
        }

        protected override object GetClone()
        {
            // Every clone gets a fresh Id so it never shares identity with its source.
            var clone = base.GetClone() as AddressInfo;
            clone.LoadProperty(IdProperty, Guid.NewGuid());
            return clone;
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Registers which properties point at other project items: the label library, the
            // station and reference addresses, the device and the formula, each paired with a
            // second property where one is given.
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AddressLabelIdProperty, IsLabelAddressProperty,
                ReferenceTypes.AddressLabelLib));
            referenceRelations.Add(new ReferenceRelationInfo(StationAddressProperty, UseStationReferenceProperty,
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AddressReferenceProperty, UseAddressReferenceProperty,
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(DeviceIdProperty,
                ReferenceTypes.Device));
            referenceRelations.Add(new ReferenceRelationInfo(FormulaRegisterIdProperty, DeviceIdProperty,
                ReferenceTypes.FormulaAddress));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Tells the base which properties currently matter: the label id and the station and
            // reference addresses only while their switches are on, DeviceId only when set, the
            // formula key only on the recipe device, and the sub-index fields by
            // NewSubAddressIndexType.
            if (ReferenceEquals(property, AddressLabelIdProperty))
            {
                return IsLabelAddress;
            }
            if (ReferenceEquals(property, StationAddressProperty))
            {
                return UseStationReference;
            }
            if (ReferenceEquals(property, AddressReferenceProperty))
            {
                return UseAddressReference;
            }
            if (ReferenceEquals(property, DeviceIdProperty))
            {
                return DeviceId != Guid.Empty;
            }
            if (ReferenceEquals(property, FormulaRegisterIdProperty))
            {
                return DeviceId == AddressModel.RecipeDeviceId;
            }
            if (ReferenceEquals(property, NewSubAddressIndexProperty))
            {
                return NewSubAddressIndexType == NumberType.Variable && CanReadProperty(NewSubAddressIndexProperty);
            }
            if (ReferenceEquals(property, SubAddressIndexProperty))
            {
                return NewSubAddressIndexType == NumberType.Constant;
            }
            return base.IsPropertyEffective(property);
        }

        #region IHandle Members

        public void Handle(AddressLabelNameChangedMessage message)
        {
            // A renamed label changes only the texts of the addresses using it.
            if (AddressLabelId == message.AddressLabelID)
            {
                UpdateAbbreviation();
                UpdateDeviceAbbreviation();
            }
        }

        public void Handle(AddressLabelChildChangedMessage message)
        {
            // A changed label can change the copied fields, so the label rule copies them in again
            // before the texts are rebuilt; an existing snapshot is kept.
            if (AddressLabelId == message.AddressLabelID)
            {
                CheckRules(AddressLabelIdProperty);
                UpdateAbbreviation();
                UpdateDeviceAbbreviation();
            }
        }
        #endregion

        protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            base.OnDeserialized(context);

            // Both lists are not serialized, so they are rebuilt from the device and register
            // after deserialization.
            RefreshRegisters(DeviceInfo, SpecifiedRegisterId, RegisterCollection, AddressType == AddressType.Bit && !UseByteReference);
            RefreshWordCounts(this.WordCountCollection, DataType, RegInfo);
        }

        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);

            // On joining a project the label rule can finally run, so IsLabelAddress is checked to
            // cascade into it; the texts, the device-collection handler and the register follow.
            CheckRules(IsLabelAddressProperty);
            UpdateAbbreviation();
            UpdateDeviceAbbreviation();
            projectContext.Services.DeviceService.ObservableDevices.CollectionChanged += Devices_CollectionChanged;
            RefreshRegister();
        }

        protected override void OnUnReferencing(IHmiProject oldProjectContext)
        {
            base.OnUnReferencing(oldProjectContext);
            // Detaches from the old project's device collection, pairing the subscription made in
            // OnReferenced.
            oldProjectContext.Services.DeviceService.ObservableDevices.CollectionChanged -= Devices_CollectionChanged;
            RefreshRegister();
        }

        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            // Rechecks the label id, which drops the snapshot when no label is in use, and removes
            // the register's change handler while Register itself stays in place.
            CheckRules(AddressLabelIdProperty);
            UnSubscribeRegister();
        }

        /// <summary>
        /// A recipe address's text follows its recipe's name (AddressFormulaSyncBehavior).
        /// </summary>
        protected override void AttachBehaviors()
        {
            base.AttachBehaviors();
            AddBehavior(new AddressFormulaSyncBehavior(this));
        }

        private void Devices_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Additions, removals, replacements and resets can make DeviceId valid or invalid, so
            // the device rules and the register are refreshed; Move changes no membership and is
            // ignored.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add ||
                e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove ||
                e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace ||
                e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                BusinessRules.CheckRules(DeviceIdProperty);
                RefreshRegister();
            }
        }

        public void ClearAbbreviation()
        {
            // Goes through SetProperty so the Abbreviation rule raises IsEmpty.
            SetProperty(AbbreviationProperty, string.Empty);
        }

        public void MarkClean()
        {
            // Exposes CSLA's protected MarkClean to callers.
            base.MarkClean();
        }

        public string Location
        {
            // ILocationDescriptor location; OnPropertyChanged forwards its change notification
            // from Abbreviation.
            get { return Abbreviation; }
        }

        /// <summary>
        /// Fetch factories produce existing rather than new children, either from a DTO through
        /// Child_Fetch or by copying any IAddress.
        /// </summary>
        [NotNull]
        public static AddressInfo FetchAsChild([NotNull] AddressInfoDto addressInfoDto)
        {
            if (addressInfoDto == null)
            {
                throw new ArgumentNullException("addressInfoDto");
            }
            return DataPortal.FetchChild<AddressInfo>(addressInfoDto);
        }

        [NotNull]
        public static AddressInfo FetchAsChild([NotNull] IAddress source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            return DataPortal.FetchChild<AddressInfo>(source);
        }

        /// <summary>
        /// Creates a new child from a DTO; nested station and reference addresses are created
        /// rather than fetched as well.
        /// </summary>
        [NotNull]
        public static AddressInfo CreateAsChild([NotNull] AddressInfoDto addressInfoDto)
        {
            if (addressInfoDto == null)
            {
                throw new ArgumentNullException("addressInfoDto");
            }
            return DataPortal.CreateChild<AddressInfo>(addressInfoDto);
        }

        /// <summary>
        /// Runs OnFetched after loading so a created child gets the same reset flags and register
        /// as a fetched one.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create(AddressInfoDto addressInfoDto)
        {
            if (addressInfoDto == null)
            {
                throw new ArgumentNullException("addressInfoDto");
            }
            LoadFromDto(addressInfoDto, true);
            OnFetched();

        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(AddressInfoDto addressInfoDto)
        {
            if (addressInfoDto == null)
            {
                throw new ArgumentNullException("addressInfoDto");
            }
            LoadFromDto(addressInfoDto);
            OnFetched();

        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(IAddress source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            using (BypassPropertyChecks)
            {
                // An empty source Id gets a new Guid, so a copied address always has an identity.
                if (source.Id != Guid.Empty)
                {
                    Id = source.Id;
                }
                else
                {
                    Id = Guid.NewGuid();
                }
                AddressType = source.AddressType;
                IsLabelAddress = source.IsLabelAddress;
                AddressLabelId = source.AddressLabelId;
                DeviceId = source.DeviceId;
                StationNO = source.StationNo;
                UseStationReference = source.UseStationReference;
                if (source.StationAddress != null)
                {
                    StationAddress = FetchAsChild(source.StationAddress);
                }
                UseByteReference = source.UseByteReference;
                RegisterId = source.RegisterId;
                SubAddressIndex = source.SubAddressIndex;
                MainAddress = source.MainAddress;
                SubAddress = source.SubAddress;
                WordCount = source.WordCount;
                BitCount = source.BitCount;
                Speed = source.Speed;
                DataType = source.DataType;
                IsCombinedBits = source.IsCombinedBits;
                CombinedBitsCount = source.CombinedBitsCount;
                MultiBitCombineDataType = source.MultiBitCombineDataType;
                UseAddressReference = source.UseAddressReference;
                if (source.AddressReference != null)
                {
                    AddressReference = FetchAsChild(source.AddressReference);
                }
                AddressLabelIsVisible = source.AddressLabelIsVisible;
                UseStationReferenceIsVisible = source.UseStationReferenceIsVisible;
                UseAddressReferenceIsVisible = source.UseAddressReferenceIsVisible;
                WordCountIsSet = source.WordCountIsSet;
                WordCountIsVisible = source.WordCountIsVisible;
                SpeedIsVisible = source.SpeedIsVisible;
                DataTypeIsVisible = source.DataTypeIsVisible;
                SysRegIsEnabled = source.SysRegIsEnabled;
                SysRegIsVisible = source.SysRegIsVisible;
                // The source's stored texts are taken as they are instead of being rebuilt here.
                Abbreviation = source.Abbreviation;
                DeviceAndAbbreviation = source.DeviceAndAbbreviation;
                RegCount = source.RegCount;
                FormulaRegisterId = source.FormulaRegisterId;
                TagName = source.TagName;
                UseOffset = source.UseOffset;
                Offset = source.Offset;
                // IndexPosition is only kept alongside an address reference.
                IndexPosition = source.UseAddressReference ? source.IndexPosition : 0;
                NewSubAddressIndexType = source.NewSubAddressIndexType;
                if (source.NewSubAddressIndex != null)
                {
                    NewSubAddressIndex = FetchAsChild(source.NewSubAddressIndex);
                }
                WordOffset = source.WordOffset;
                UseTagByteReference = source.UseTagByteReference;
                RefreshIsVariableTagDevice();
            }
            OnFetched();
        }

        private void LoadFromDto(AddressInfoDto addressInfoDto, bool isCreate = false)
        {
            // Migrates older DTOs in place before reading: below version 1 BitCount is reset to 0,
            // below version 4 the sub-index becomes Constant with a default word address. Example:
            // a version 2 DTO keeps its BitCount but gets the Constant sub-index defaults.
            if (addressInfoDto.Version < 1)
            {
                addressInfoDto.BitCount = 0;
            }
            if (addressInfoDto.Version < 4)
            {
                addressInfoDto.NewSubAddressIndexType = NumberTypeDto.Constant;
                addressInfoDto.NewSubAddressIndex = AddressInfoDto.GetWordAddress();
            }
            using (BypassPropertyChecks)
            {
                Id = addressInfoDto.Id;
                AddressType = addressInfoDto.AddressType.FromDto();
                IsLabelAddress = addressInfoDto.IsLabelAddress;
                AddressLabelId = addressInfoDto.AddressLabelId;
                DeviceId = addressInfoDto.DeviceId;
                StationNO = addressInfoDto.StationNO;
                UseStationReference = addressInfoDto.UseStationReference;
                if (addressInfoDto.StationAddress != null)
                {
                    // isCreate creates new nested children; the variable sub-index below is
                    // fetched on both paths.
                    StationAddress = isCreate ? CreateAsChild(addressInfoDto.StationAddress) : FetchAsChild(addressInfoDto.StationAddress);
                }
                UseByteReference = addressInfoDto.UseByteReference;
                RegisterId = addressInfoDto.RegisterId;
                SubAddressIndex = addressInfoDto.SubAddressIndex;
                MainAddress = addressInfoDto.MainAddress;
                SubAddress = addressInfoDto.SubAddress;
                WordCount = addressInfoDto.WordCount;
                BitCount = addressInfoDto.BitCount;
                Speed = addressInfoDto.Speed.FromDto();
                DataType = addressInfoDto.DataType.FromDto();
                IsCombinedBits = addressInfoDto.IsCombinedBits;
                CombinedBitsCount = addressInfoDto.CombinedBitsCount;
                MultiBitCombineDataType = addressInfoDto.MultiBitCombineDataType.FromDto();
                UseAddressReference = addressInfoDto.UseAddressReference;
                if (addressInfoDto.AddressReference != null)
                {
                    AddressReference = isCreate ? CreateAsChild(addressInfoDto.AddressReference) : FetchAsChild(addressInfoDto.AddressReference);
                }
                AddressLabelIsVisible = addressInfoDto.AddressLabelIsVisible;
                UseStationReferenceIsVisible = addressInfoDto.UseStationReferenceIsVisible;
                UseAddressReferenceIsVisible = addressInfoDto.UseAddressReferenceIsVisible;
                WordCountIsSet = addressInfoDto.WordCountIsSet;
                WordCountIsVisible = addressInfoDto.WordCountIsVisible;
                SpeedIsVisible = addressInfoDto.SpeedIsVisible;
                DataTypeIsVisible = addressInfoDto.DataTypeIsVisible;
                SysRegIsEnabled = addressInfoDto.SysRegIsEnabled;
                SysRegIsVisible = addressInfoDto.SysRegIsVisible;
                Abbreviation = addressInfoDto.Abbreviation;
                DeviceAndAbbreviation = addressInfoDto.DeviceAndAbbreviation;
                RegCount = addressInfoDto.RegCount;
                // The formula key is rebuilt from the separate formula id and register type the
                // DTO stores.
                FormulaRegisterId = new FormulaRegisterKey(addressInfoDto.FomulaId, addressInfoDto.FormulaRegisterType.FromDto());
                TagName = addressInfoDto.TagName;
                UseOffset = addressInfoDto.UseOffset;
                Offset = addressInfoDto.Offset;
                IndexPosition = addressInfoDto.UseAddressReference ? addressInfoDto.IndexPosition : 0;
                if (addressInfoDto.NewSubAddressIndex != null)
                {
                    NewSubAddressIndex = FetchAsChild(addressInfoDto.NewSubAddressIndex);
                }
                NewSubAddressIndexType = addressInfoDto.NewSubAddressIndexType.FromDto();
                WordOffset = addressInfoDto.WordOffset;
                UseTagByteReference = addressInfoDto.UseTagByteReference;
                RefreshIsVariableTagDevice();
            }
        }

        protected override void OnFetched()
        {
            base.OnFetched();

            // Both load paths end here: the plain enable flags are reset because they are not
            // stored, and the register is resolved for the loaded device.
            using (BypassPropertyChecks)
            {
                WordCountIsEnabled = false;
                SpeedIsEnabled = true;
                DataTypeIsEnabled = true;
                RefreshRegister();
            }

            // Runs the StationAddress rules and change handling once loading has finished.
            PropertyHasChanged(StationAddressProperty);
        }

        public AddressInfoDto Save(AddressInfoDto addressInfoDto)
        {
            if (addressInfoDto == null)
            {
                throw new ArgumentNullException("addressInfoDto");
            }

            // Writes into the caller's DTO and returns it; nested addresses reuse the DTO's nested
            // entries or get new ones, and the version is always 4, which LoadFromDto treats as
            // needing no migration.
            addressInfoDto.Id = Id;
            addressInfoDto.AddressType = AddressType.ToDto();
            addressInfoDto.IsLabelAddress = IsLabelAddress;
            addressInfoDto.AddressLabelId = AddressLabelId;
            addressInfoDto.DeviceId = DeviceId;
            addressInfoDto.StationNO = StationNO;
            addressInfoDto.BitCount = BitCount;
            addressInfoDto.UseStationReference = UseStationReference;
            if (StationAddress != null)
            {
                if (addressInfoDto.StationAddress == null)
                {
                    addressInfoDto.StationAddress = new AddressInfoDto();
                }
                StationAddress.Save(addressInfoDto.StationAddress);
            }
            addressInfoDto.UseByteReference = UseByteReference;
            addressInfoDto.RegisterId = RegisterId;
            addressInfoDto.SubAddressIndex = SubAddressIndex;
            addressInfoDto.MainAddress = MainAddress;
            addressInfoDto.SubAddress = SubAddress;
            addressInfoDto.WordCount = WordCount;
            addressInfoDto.Speed = Speed.ToDto();
            addressInfoDto.DataType = DataType.ToDto();
            addressInfoDto.IsCombinedBits = IsCombinedBits;
            addressInfoDto.CombinedBitsCount = CombinedBitsCount;
            addressInfoDto.MultiBitCombineDataType = MultiBitCombineDataType.ToDto();
            addressInfoDto.UseAddressReference = UseAddressReference;
            if (AddressReference != null)
            {
                if (addressInfoDto.AddressReference == null)
                {
                    addressInfoDto.AddressReference = new AddressInfoDto();
                }
                AddressReference.Save(addressInfoDto.AddressReference);
            }
            addressInfoDto.AddressLabelIsVisible = AddressLabelIsVisible;
            addressInfoDto.UseStationReferenceIsVisible = UseStationReferenceIsVisible;
            addressInfoDto.UseAddressReferenceIsVisible = UseAddressReferenceIsVisible;
            addressInfoDto.WordCountIsSet = WordCountIsSet;
            addressInfoDto.WordCountIsVisible = WordCountIsVisible;
            addressInfoDto.SpeedIsVisible = SpeedIsVisible;
            addressInfoDto.DataTypeIsVisible = DataTypeIsVisible;
            addressInfoDto.SysRegIsEnabled = SysRegIsEnabled;
            addressInfoDto.SysRegIsVisible = SysRegIsVisible;
            addressInfoDto.Abbreviation = Abbreviation;
            addressInfoDto.DeviceAndAbbreviation = DeviceAndAbbreviation;
            addressInfoDto.RegCount = RegCount;
            // The formula key is stored split into id and register type, the form LoadFromDto
            // reads back.
            addressInfoDto.FomulaId = FormulaRegisterId.Id;
            addressInfoDto.FormulaRegisterType = FormulaRegisterId.RegisterType.ToDto();
            addressInfoDto.TagName = TagName;
            addressInfoDto.UseOffset = UseOffset;
            addressInfoDto.Offset = Offset;
            addressInfoDto.IndexPosition = UseAddressReference ? IndexPosition : 0;
            if (NewSubAddressIndex != null)
            {
                if (addressInfoDto.NewSubAddressIndex == null)
                {
                    addressInfoDto.NewSubAddressIndex = new AddressInfoDto();
                }
                NewSubAddressIndex.Save(addressInfoDto.NewSubAddressIndex);
            }
            addressInfoDto.NewSubAddressIndexType = NewSubAddressIndexType.ToDto();
            addressInfoDto.Version = 4;
            addressInfoDto.WordOffset = WordOffset;
            addressInfoDto.UseTagByteReference = UseTagByteReference;
            return addressInfoDto;
        }

        public uint GetRealRegisterId()
        {
            return RegisterInfo.GetRealId(RegisterId);
        }

        public void UpdateAbbreviation()
        {
            // Goes through the private setter, so the Abbreviation rule and the location
            // notification follow.
            Abbreviation = GetAbbreviation();
        }

        public void UpdateDeviceAbbreviation()
        {
            DeviceAndAbbreviation = GetDeviceAndAbbreviation();
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // CSLA calls this after each property write through SetProperty; every step below keys
            // on the changed property.
            base.PropertyHasChanged(property);
            // Changes that alter the address text rebuild both Abbreviation and
            // DeviceAndAbbreviation.
            if (ReferenceEquals(property, IsLabelAddressProperty)
            || ReferenceEquals(property, AddressLabelIdProperty)
            || ReferenceEquals(property, DeviceIdProperty)
            || ReferenceEquals(property, UseByteReferenceProperty)
            || ReferenceEquals(property, RegisterIdProperty)
            || ReferenceEquals(property, FormulaRegisterIdProperty)
            || ReferenceEquals(property, SubAddressIndexProperty)
            || ReferenceEquals(property, MainAddressProperty)
            || ReferenceEquals(property, SubAddressProperty)
            || ReferenceEquals(property, UseAddressReferenceProperty)
            || ReferenceEquals(property, TagNameProperty)
            || ReferenceEquals(property, UseOffsetProperty)
            || ReferenceEquals(property, OffsetProperty)
            || ReferenceEquals(property, NewSubAddressIndexProperty))
            {
                UpdateAbbreviation();
                UpdateDeviceAbbreviation();
            }
            // The register's getters that the address selector's boxes bind (radix, sub-address) follow what they derive from.
            if (ReferenceEquals(property, DeviceIdProperty)
            || ReferenceEquals(property, RegisterIdProperty)
            || ReferenceEquals(property, FormulaRegisterIdProperty)
            || ReferenceEquals(property, AddressTypeProperty)
            || ReferenceEquals(property, UseByteReferenceProperty))
            {
                OnPropertyChanged(nameof(MainAddrType));
                OnPropertyChanged(nameof(SubAddrType));
                OnPropertyChanged(nameof(HasSubAddr));
            }
            if (ReferenceEquals(property, IsLabelAddressProperty))
            {
                // Skipped while an undo transaction is reversing, so undo does not copy station
                // addresses again.
                if (!Reversible.Transaction.IsReversing)
                {
                    var projectContext = HmiServices.ProjectService.CurrentProject;
                    if (projectContext != null)
                    {
                        var addressLabelService = projectContext.Services.AddressLabelService;
                        // Switching to an existing label copies a clone of the label address's
                        // station address; SuppressException makes a write that CanWriteProperty
                        // refuses be skipped instead of throwing. Switching away replaces the
                        // station address by its own clone, so this address holds a copy of its
                        // own.
                        if (IsLabelAddress && AddressLabelId != Guid.Empty &&
                                        addressLabelService.IsAddressLabelExsits(AddressLabelId))
                        {
                            var addr = addressLabelService.GetAddressLabelIdByLableId(AddressLabelId);
                            if (addr.StationAddress != null && !addr.StationAddress.IsNull)
                            {
                                SetProperty(StationAddressProperty, ((AddressInfo)addr.StationAddress).Clone(),
                                    Csla.Security.NoAccessBehavior.SuppressException);
                            }                            
                        }
                        else if (!IsLabelAddress && StationAddress != null && !StationAddress.IsNull)
                        {
                            SetProperty(StationAddressProperty, StationAddress.Clone());
                        }
                    }
                }
            }
            if (ReferenceEquals(property, DeviceIdProperty))
            {
                // A new device brings its default station, its register and, for tag devices, the
                // tag data.
                RefreshStation();
                RefreshRegister();
                RefreshTagInfo();
            }

            // From here on each property is handled once and returns.
            if (ReferenceEquals(property, RegisterIdProperty))
            {
                RefreshRegister();
                return;
            }
            if (ReferenceEquals(property, FormulaRegisterIdProperty))
            {
                RefreshRegister();
                return;
            }
            if (ReferenceEquals(property, AddressTypeProperty))
            {
                CheckRulesAndNotifyChanged(SubAddressProperty);
                return;
            }
            if (ReferenceEquals(property, UseByteReferenceProperty))
            {
                RefreshRegister();
                CheckRulesAndNotifyChanged(SubAddressProperty);
                return;
            }
            if (ReferenceEquals(property, UseStationReferenceProperty))
            {
                // Switching the station reference off takes the device's default station number;
                // switching it on with none present creates a default word address carrying this
                // Speed.
                if (!UseStationReference)
                {
                    RefreshStationNo();
                }
                else if (StationAddress == null)
                {
                    StationAddress = CreateAsChild(AddressInfoDto.GetWordAddress());
                    StationAddress.Speed = Speed;
                }
                return;
            }
            if (ReferenceEquals(property, AddressLabelIdProperty))
            {
                RefreshRegister();
                return;
            }
            if (ReferenceEquals(property, IsLabelAddressProperty))
            {
                RefreshRegister();
                return;
            }
            if (ReferenceEquals(property, NewSubAddressIndexTypeProperty))
            {
                // Switching to Variable creates a default word address with LoadProperty, skipping
                // write checks and rules, then both sub-index properties go through
                // PropertyHasChanged so their rules and the texts update.
                if (NewSubAddressIndexType == NumberType.Variable &&
                    ReadProperty(NewSubAddressIndexProperty) == null)
                {
                    LoadProperty(
                        NewSubAddressIndexProperty, CreateAsChild(AddressInfoDto.GetWordAddress()));
                }
                PropertyHasChanged(SubAddressIndexProperty);
                PropertyHasChanged(NewSubAddressIndexProperty);
                return;
            }
            if (ReferenceEquals(property, TagNameProperty))
            {
                RefreshTagInfo();
                return;
            }
        }

        private void RefreshStation()
        {
            // Does nothing without a current project.
            var projectContext = HmiServices.ProjectService.CurrentProject;
            if (projectContext != null)
            {
                RefreshStationCore(projectContext.Services.DeviceService);
            }
        }

        private void RefreshStationNo()
        {
            var projectContext = HmiServices.ProjectService.CurrentProject;
            if (projectContext != null)
            {
                var deviceService = projectContext.Services.DeviceService;
                // No change for an empty device, during undo or on label addresses; only devices
                // offering a default station supply one, which the StationNO setter still
                // range-checks.
                if (DeviceId.IsEmpty() || Reversible.Transaction.IsReversing || IsLabelAddress)
                {
                    return;
                }
                var device = deviceService.Devices.TryGetValue(DeviceId);
                var deviceStation = device as IHasDefaultStation;
                if (deviceStation == null)
                {
                    return;
                }
                StationNO = deviceStation.StationId;
            }
        }

        private void RefreshStationCore([NotNull]IDeviceService deviceService)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }
            // Same skip conditions as RefreshStationNo: empty device, undo in progress or a label
            // address.
            if (DeviceId.IsEmpty() || Reversible.Transaction.IsReversing || IsLabelAddress)
            {
                return;
            }
            var device = deviceService.Devices.TryGetValue(DeviceId);
            var deviceStation = device as IHasDefaultStation;
            if (deviceStation == null)
            {
                return;
            }

            // A device with a fixed station switches the reference off and takes its number; a
            // variable-station device switches it on with a clone of its station address.
            if (!deviceStation.IsVariableStation)
            {
                SetProperty(UseStationReferenceProperty, false);
                SetProperty(StationNOProperty, deviceStation.StationId);
            }
            else
            {
                SetProperty(UseStationReferenceProperty, true);
                SetProperty(StationAddressProperty, ((AddressInfo)deviceStation.VariableStation).Clone());
            }
            var id = deviceService.GetPLCIdByDeviceId(DeviceId);
            var projectContext = HmiServices.ProjectService.CurrentProject;
            // Tag devices do not keep byte reference, so it is cleared when the PLC behind the
            // device is a tag device.
            if (id != null && projectContext != null && projectContext.Services.DeviceTagLibraryService.IsTagDevice(id.Value) && UseByteReference)
            {
                SetProperty(UseByteReferenceProperty, false);
            }
        }

        /// <summary>
        /// The service lookups are taken from the current project on every call and stored in
        /// static fields. If a service is missing, the result is false.
        /// </summary>
        private bool RefreshIsVariableTagDevice()
        {
            try
            {
                deviceServiceObj = HmiServices.ProjectService?.CurrentProject?.Services.DeviceService;
                if (deviceServiceObj != null)
                {
                    var id = deviceServiceObj.GetPLCIdByDeviceId(DeviceId);
                    if (id.HasValue)
                    {
                        variableTagLibraryServiceObj = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService;
                        // The tag library is keyed by the PLC id resolved from DeviceId rather
                        // than by DeviceId itself.
                        IsVariableTagDevice = variableTagLibraryServiceObj.IsVariableTagDevice(id.Value);
                    }
                    else
                        IsVariableTagDevice = false;
                }
                else
                    IsVariableTagDevice = false;
            }
            catch (Torvoto.Services.ServiceNotFoundException)
            {
                IsVariableTagDevice = false;
            }

            return IsVariableTagDevice;
        }

        private void TagByteReferenceDevice()
        {
            UseTagByteReference = false;
        }

        /// <summary>
        /// Cached register for the device and register id, or the label's; replaced by
        /// RefreshRegister and not serialized, so loads and project changes resolve it again.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private IRegister _register;
        [CanBeNull]
        public IRegister Register
        {
            get { return _register; }
            private set
            {
                // The same instance changes nothing. Otherwise the old register's handler is
                // removed before the field changes, so no handler stays on a replaced register,
                // and "Register" is raised so the address fields are rechecked.
                if (ReferenceEquals(value, _register))
                {
                    return;
                }

                UnSubscribeRegister();
                _register = value;
                SubscribeRegister();
                OnPropertyChanged(() => Register);
            }
        }

        IAddress IAddress.NewSubAddressIndex
        {
            get { return NewSubAddressIndex; }
        }

        public string AddressDescription { get; set; }

        private void Register_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A changed MaxAddress, or an empty name meaning all properties changed, can make
            // MainAddress invalid.
            if (e.PropertyName == "MaxAddress" || e.PropertyName == string.Empty)
            {
                CheckRulesAndNotifyChanged(MainAddressProperty);
            }
        }

        private void SubscribeRegister()
        {
            if (_register is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += Register_PropertyChanged;
            }
        }

        private void UnSubscribeRegister()
        {
            if (_register is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= Register_PropertyChanged;
            }
        }

        private void RefreshRegister()
        {
            Register = GetRegister();
        }

        private IRegister GetRegister()
        {
            // No device, no register.
            if (this.DeviceId.IsEmpty())
                return null;

            IAddress labelAddress = null;

            var tempProject = HmiServices.ProjectService.CurrentProject;
            if (tempProject != null)
            {
                var addrLabelService = tempProject.Services.AddressLabelService;
                // A label address whose label exists takes the register id and device from the
                // label's address.
                if (this.IsLabelAddress && this.AddressLabelId != Guid.Empty &&
                    addrLabelService.IsAddressLabelExsits(this.AddressLabelId))
                {
                    labelAddress = addrLabelService.GetAddressLabelIdByLableId(this.AddressLabelId);
                }
            }

            var registerId = labelAddress != null ? labelAddress.RegisterId : this.RegisterId;
            var deviceId = labelAddress != null ? labelAddress.DeviceId : this.DeviceId;

            // The stored id is split into the real register id and its width.
            uint realRegId = AddressHelper.GetRealRegisterId(registerId);
            AddressWidthType addressWidth = RegisterInfo.GetAddressWidthType(registerId);

            // Without a project only local device info can resolve the register.
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return LocalDeviceInfo?.GetRegister(realRegId, addressWidth);
            }
            var device = HmiServices.ProjectService.CurrentProject.Services.DeviceService.Devices.TryGetValue(deviceId);
            if (device == null)
            {
                return null;
            }

            // The recipe device resolves a formula register by FormulaRegisterId; other devices
            // ask their configuration for the register of that id and width, and a configuration
            // without registers gives null.
            if (device.DeviceType == DeviceType.Recipe)
            {
                return (device as IRecipeDevice).TryGetConfiguration()?.TryGetRegister(this.FormulaRegisterId);
            }
            else
            {
                return (device.TryGetConfiguration() as IHasRegisters)?.GetRegister(realRegId, addressWidth);
            }
        }

        IRegister IHasRegister.GetRegister()
        {
            // Returns the cached register, not a fresh lookup.
            return this.Register;
        }

        void IWritableAddress.SetStationAddress(IAddress source)
        {
            // Null clears the station address; otherwise a new child is built from the source's
            // fields, so later edits to the source do not reach this one.
            if (source == null)
            {
                StationAddress = null;
                return;
            }

            StationAddress = FetchAsChild(source);
        }

        public void SetNewSubAddressIndex(IAddress source)
        {
            // Same pattern as SetStationAddress for the variable sub-index.
            if (source == null)
            {
                NewSubAddressIndex = null;
                return;
            }

            NewSubAddressIndex = FetchAsChild(source);
        }

        public void SetAddressReference(IAddress source)
        {
            // Same pattern as SetStationAddress for the address reference.
            if (source == null)
            {
                AddressReference = null;
                return;
            }

            AddressReference = FetchAsChild(source);
        }

        public void RefreshTagInfo()
        {
            // Only variable-tag devices with a tag name: the tag's data type selects a register,
            // whose default data type is adopted while DataType is editable and whose id and width
            // are combined into RegisterId, the form GetRegister splits again.
            if (!string.IsNullOrEmpty(TagName) && RefreshIsVariableTagDevice())
            {
                var variableService = HmiServices.ProjectService?.CurrentProject?.Services.VariableTagLibraryService;
                if (variableService != null)
                {
                    var tag = variableService.GetVariableTagByName(TagName, DeviceId);
                    if (tag != null)
                    {
                        var t = variableService.GetRegisterByVariableTagItemDataType(DeviceId, tag.DataType);
                        if (t != null)
                        {
                            if (DataTypeIsEnabled)
                                DataType = t.DefaultDataType;
                            RegisterId = AddressHelper.CombineRegisterId(t.RegisterId, t.AddressWidth);
                        }
                    }
                }
            }
        }
    }
}
