/*
 * Wraps an AddressData record in a CSLA business object that an HMI editor binds to, and works out
 * how many device addresses a value spans. LoadCore copies the record into managed properties
 * while property checks are bypassed, builds the child raw address and any nested index address
 * through the resolver, and then runs the rules that are allowed in CheckRules. Later edits arrive
 * through PropertyHasChanged and OnChildChanged, which recompute AddressLength from OccupiedWord
 * using label, tag or register width. The private rules stash and restore the raw address, label
 * id and index address as their toggles flip. The stopTriggerEvent flag and the _pre fields are
 * the state these paths share.
 */
using System;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.NumericChar.NormalInfo;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Address
{
    public class NewAddressInfo : DataModelBase<NewAddressInfo, AddressData>, IHasAddressLabel, INewAddress
    {
        /// <summary>
        /// Creates the child AddressRawInfo and nested NewAddressInfo objects, both at load time
        /// and when a rule needs a fresh one.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Holds the raw address that IsLabelAddressRule removed when the address switched to a
        /// label, so switching back restores it instead of building a new one.
        /// </summary>
        private AddressRawInfo    _preRaw;
        /// <summary>
        /// Holds the index address that UseIndexRule cleared when UseIndex went false, so turning
        /// the index back on brings back the same object.
        /// </summary>
        private NewAddressInfo   _preIndexAddress;
        /// <summary>
        /// Last label id seen by the rules, so IsLabelAddressRule can put it back when label mode
        /// is switched on again.
        /// </summary>
        private Guid?          _preAddressLabelId;
        /// <summary>
        /// Data type before the current change, which DataTypeChangedRule uses to rescale
        /// OccupiedWord. It is never null and falls back to Word.
        /// </summary>
        private DataType          _preDataType;

        public NewAddressInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// Set to true around code that writes OccupiedWord itself, so PropertyHasChanged skips its
        /// OccupiedWord branch and the address length is not recomputed a second time midway.
        /// </summary>
        bool stopTriggerEvent = false;
        /// <summary>
        /// Set in OnChildChanged when the address sits under a numeric or character part, and
        /// otherwise reset to false there.
        /// </summary>
        public static readonly PropertyInfo<bool> VisIsNumericCharProperty = RegisterProperty<bool>(c => c.VisIsNumericChar);
        public bool VisIsNumericChar
        {
            get { return GetProperty(VisIsNumericCharProperty); }
            set { SetProperty(VisIsNumericCharProperty, value); }
        }
        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);
        public AddressType AddressType
        {
            get { return GetProperty(AddressTypeProperty); }
            private set { SetProperty(AddressTypeProperty, value); }
        }

        /// <summary>
        /// ShowIndex, DataTypeCase and IsDataTypeEditable are plain fields, not CSLA managed
        /// properties, so no business rules run on them. Their setters raise PropertyChanged only
        /// when the value really changes.
        /// </summary>
        private bool _showIndex;
        public bool ShowIndex
        {
            get { return _showIndex; }
            set
            {
                if (value == _showIndex) return;
                _showIndex = value;
                OnPropertyChanged(nameof(ShowIndex));
            }
        }

        private DataTypeCase _dataTypeCase;
        public DataTypeCase DataTypeCase
        {
            get { return _dataTypeCase; }
            set
            {
                if (value == _dataTypeCase) return;
                _dataTypeCase = value;
                OnPropertyChanged(nameof(DataTypeCase));
            }
        }

        private bool _isDataTypeEditable;
        public bool IsDataTypeEditable
        {
            get { return _isDataTypeEditable; }
            set
            {
                if (value == _isDataTypeEditable) return;
                _isDataTypeEditable = value;
                OnPropertyChanged(nameof(IsDataTypeEditable));
            }
        }

        /// <summary>
        /// The formula, union key and recipe properties are only copied in from the record by
        /// LoadCore. Nothing else in this class reads them.
        /// </summary>
        public static readonly PropertyInfo<bool> IsFormulaProperty = RegisterProperty<bool>(c => c.IsFormula);
        public bool IsFormula
        {
            get { return GetProperty(IsFormulaProperty); }
            set { SetProperty(IsFormulaProperty, value); }
        }

        public static readonly PropertyInfo<string> UnionKeyProperty = RegisterProperty<string>(c => c.UnionKey);
        public string UnionKey
        {
            get { return GetProperty(UnionKeyProperty); }
            set { SetProperty(UnionKeyProperty, value); }
        }

        public static readonly PropertyInfo<string> RecipeAddressProperty = RegisterProperty<string>(c => c.RecipeAddress);
        public string RecipeAddress
        {
            get { return GetProperty(RecipeAddressProperty); }
            set { SetProperty(RecipeAddressProperty, value); }
        }

        public static readonly PropertyInfo<string> RecipePathProperty = RegisterProperty<string>(c => c.RecipePath);
        public string RecipePath
        {
            get { return GetProperty(RecipePathProperty); }
            set { SetProperty(RecipePathProperty, value); }
        }

        public static readonly PropertyInfo<Guid> RecipeIdProperty = RegisterProperty<Guid>(c => c.RecipeId);
        public Guid RecipeId
        {
            get { return GetProperty(RecipeIdProperty); }
            set { SetProperty(RecipeIdProperty, value); }
        }

        public static readonly PropertyInfo<Guid> RecipeDataIdProperty = RegisterProperty<Guid>(c => c.RecipeDataId);
        public Guid RecipeDataId
        {
            get { return GetProperty(RecipeDataIdProperty); }
            set { SetProperty(RecipeDataIdProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLabelAddressProperty = RegisterProperty<bool>(c => c.IsLabelAddress);
        public bool IsLabelAddress
        {
            get { return GetProperty(IsLabelAddressProperty); }
            set { SetProperty(IsLabelAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsFormulaIsVisibilitProperty = RegisterProperty<bool>(c => c.IsFormulaIsVisibilit);
        public bool IsFormulaIsVisibilit
        {
            get { return GetProperty(IsFormulaIsVisibilitProperty); }
            set { SetProperty(IsFormulaIsVisibilitProperty, value); }
        }

        /// <summary>
        /// Rules validate this id only while IsLabelAddress is true.
        /// </summary>
        public static readonly PropertyInfo<Guid?> AddressLabelIdProperty = RegisterProperty<Guid?>(c => c.AddressLabelId);
        public Guid? AddressLabelId
        {
            get { return GetProperty(AddressLabelIdProperty); }
            set
            {
                // The setter ignores null, and while OperationRecordDAL.isExportLabel is set it
                // ignores every value. IsLabelAddressRule therefore passes its null through
                // AddOutValueAndSyncData rather than through this setter.
                if (OperationRecordDAL.isExportLabel || value == null) return;
                SetProperty(AddressLabelIdProperty, value);
            }
        }


        /// <summary>
        /// Registered as a child relationship, so edits inside the raw address reach
        /// OnChildChanged. It is null while the address is a label address.
        /// </summary>
        public static readonly PropertyInfo<AddressRawInfo> RawProperty = RegisterProperty<AddressRawInfo>(c => c.Raw, RelationshipTypes.Child);
        [CanBeNull]
        public AddressRawInfo Raw
        {
            get { return GetProperty(RawProperty); }
            private set { SetProperty(RawProperty, value); }
        }

        public static readonly PropertyInfo<SpeedType?> SpeedProperty = RegisterProperty<SpeedType?>(c => c.Speed);
        public SpeedType? Speed
        {
            get => GetProperty(SpeedProperty);
            set => SetProperty(SpeedProperty, value);
        }

        public static readonly PropertyInfo<int> IndexPositionProperty = RegisterProperty<int>(c => c.IndexPosition);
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

        /// <summary>
        /// Null unless UseIndex is on. It is a full NewAddressInfo of its own, loaded with
        /// showIndex set to false.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> IndexAddressProperty = RegisterProperty<NewAddressInfo>(c => c.IndexAddress);
        [CanBeNull]
        public NewAddressInfo IndexAddress
        {
            get { return GetProperty(IndexAddressProperty); }
            private set { SetProperty(IndexAddressProperty, value); }
        }

        /// <summary>
        /// A change here rescales OccupiedWord through DataTypeChangedRule, and PropertyHasChanged
        /// then rederives AddressLength.
        /// </summary>
        public static readonly PropertyInfo<DataType?> DataTypeProperty = RegisterProperty<DataType?>(c => c.DataType);
        public DataType? DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseOffsetProperty = RegisterProperty<bool>(c => c.UseOffset);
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
        
        /// <summary>
        /// Display text such as "(3)" for a character input bound to a non-array variable tag. It
        /// is empty otherwise.
        /// </summary>
        public static readonly PropertyInfo<string> CharInputAddressLengthProperty = RegisterProperty<string>(c => c.CharInputAddressLength);
        public string CharInputAddressLength
        {
            get { return GetProperty(CharInputAddressLengthProperty); }
            set { SetProperty(CharInputAddressLengthProperty, value); }
        }

        public static readonly PropertyInfo<int> CharInputWordCountProperty = RegisterProperty<int>(c => c.CharInputWordCount);
        public int CharInputWordCount
        {
            get { return GetProperty(CharInputWordCountProperty); }
            set { SetProperty(CharInputWordCountProperty, value); }
        }

        /// <summary>
        /// Number of device addresses the value spans. It is derived from OccupiedWord and the
        /// register width, or set from FixedAddressLength.
        /// </summary>
        public static readonly PropertyInfo<int> AddressLengthProperty = RegisterProperty<int>(c => c.AddressLength);
        public int AddressLength
        {
            get { return GetProperty(AddressLengthProperty); }
            set { SetProperty(AddressLengthProperty , value); }
        }

        /// <summary>
        /// Size of the value in words. Changing it makes PropertyHasChanged recompute AddressLength
        /// unless stopTriggerEvent is set.
        /// </summary>
        public static readonly PropertyInfo<int> OccupiedWordProperty = RegisterProperty<int>(c => c.OccupiedWord);
        public int OccupiedWord
        {
            get { return GetProperty(OccupiedWordProperty); }
            set { SetProperty(OccupiedWordProperty, value); }
        }

        public static readonly PropertyInfo<bool> _isDataTypeVisibilityProperty = RegisterProperty<bool>(c => c.IsDataTypeVisibility);
        public bool IsDataTypeVisibility
        {
            get { return GetProperty(_isDataTypeVisibilityProperty); }
            set { SetProperty(_isDataTypeVisibilityProperty, value); }
        }

        /// <summary>
        /// A plain property, so setting it triggers nothing by itself. Once it is non-null, later
        /// DataType, label or word-count changes go through UpdateOccupiedWordForFixedAddressLength
        /// instead of the width-based calculation.
        /// </summary>
        public int? FixedAddressLength { get; set; }

        public void SetAddressLength(int length)
        {
            AddressLength = length;
        }

        /// <summary>
        /// Exposes the child and index objects through INewAddress under their interface types.
        /// </summary>
        IAddressRawData INewAddress.Raw => Raw;

        INewAddress INewAddress.IndexAddress => IndexAddress;

        public static readonly PropertyInfo<int> WordOffsetProperty = RegisterProperty<int>(c => c.WordOffset);
        public int WordOffset
        {
            get => GetProperty(WordOffsetProperty);
            set => SetProperty(WordOffsetProperty, value);
        }

        public static readonly PropertyInfo<bool> UseTagByteReferenceProperty = RegisterProperty<bool>(c => c.UseTagByteReference);
        public bool UseTagByteReference
        {
            get => GetProperty(UseTagByteReferenceProperty);
            set => SetProperty(UseTagByteReferenceProperty, value);
        }

        /// <summary>
        /// Public entry point. The defaults give an editable standard data type with the index
        /// option shown.
        /// </summary>
        [NotNull]
        public NewAddressInfo Load([NotNull] AddressData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService, DataTypeCase dataTypeCase = DataTypeCase.StandardDataType, bool isDataTypeEditable = true, bool showIndex = true)
        {
            return LoadCore(data, deviceService, addressLabelService, dataTypeCase, isDataTypeEditable, showIndex);
        }

        private NewAddressInfo LoadCore([NotNull] AddressData data,
            [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService,
            DataTypeCase dataTypeCase,
            bool isDataTypeEditable,
            bool showIndex)
        {
            // The services are stored before any property is set, because the rules and
            // PropertyHasChanged read DeviceService and AddressLabelService.
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            // BypassPropertyChecks keeps these assignments from running rules or
            // PropertyHasChanged, so no length recalculation fires on half-loaded state. The rules
            // run once at the end instead.
            using (BypassPropertyChecks)
            {
                AddressType = data.AddressType;
                IsLabelAddress = data.IsLabelAddress;
                // The setter ignores null, so a null label id in the record leaves the current
                // value in place. On Reload this keeps the earlier id.
                AddressLabelId = data.AddressLabelId;
                AddressLength = data.AddressLength;
                OccupiedWord = data.OccupiedWord;
                // The _pre snapshots are taken right after their properties, so the first toggle
                // after loading restores what was loaded.
                _preAddressLabelId = AddressLabelId;
                Raw = data.Raw == null ? null : _resolver.Resolve<AddressRawInfo>().Load(data.Raw, deviceService, addressLabelService);
                _preRaw = Raw;
                Speed = data.Speed;
                UseIndex = data.UseIndex;
                IndexPosition = data.IndexPosition;
                // A nested index address is loaded with showIndex set to false, so its own index
                // option stays hidden.
                IndexAddress = data.IndexAddress == null ? null : _resolver.Resolve<NewAddressInfo>().Load(data.IndexAddress, deviceService, addressLabelService, DataTypeCase.StandardDataType, true, false);
                _preIndexAddress = IndexAddress;
                DataType = data.DataType;
                // A missing data type counts as Word. DataTypeChangedRule then scales from Word's
                // word count on the first change.
                _preDataType = DataType ?? Hmi.DataType.Word;
                UseOffset = data.UseOffset;
                Offset = data.Offset;
                // Backing fields are written directly so no PropertyChanged is raised during
                // loading.
                _dataTypeCase = dataTypeCase;
                _isDataTypeEditable = isDataTypeEditable;
                _showIndex = showIndex;
                // Clears the flag in case an earlier update left it set.
                stopTriggerEvent = false;
                IsDataTypeVisibility = data.IsDataTypeVisibility;
                CharInputAddressLength = data.CharInputAddressLength;
                CharInputWordCount = data.CharInputWordCount;

                VisIsNumericChar = data.VisIsNumericChar;
                IsFormulaIsVisibilit = data.IsFormulaIsVisibilit;
                IsFormula = data.IsFormula;
                RecipeId = data.RecipeId;
                RecipeDataId = data.RecipeDataId;
                UnionKey = data.UnionKey;
                RecipeAddress = data.RecipeAddress;
                RecipePath = data.RecipePath;
                WordOffset = data.WordOffset;
                UseTagByteReference = data.UseTagByteReference;
            }
            // CheckRules runs only the rules with CanRunInCheckRules set: label-id validation,
            // IsLabelAddressRule and the index-position check. UseIndexRule and
            // DataTypeChangedRule are skipped, so the loaded IndexAddress and OccupiedWord stay as
            // stored. Because IsLabelAddressRule does run, a record marked as a label address
            // loses its Raw here, and the raw is kept in _preRaw.
            BusinessRules.CheckRules();
            return this;
        }

        /// <summary>
        /// Reapplies the stored record with the current display options. OnUnknownPropertyChanged
        /// then raises a PropertyChanged with no property name, so bindings refresh every property.
        /// </summary>
        public void Reload()
        {            
            LoadCore(Data, DeviceService, AddressLabelService, DataTypeCase, IsDataTypeEditable, ShowIndex);
            OnUnknownPropertyChanged();
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The base call runs the business rules for the property before this code runs, so
            // rule outputs such as a rescaled OccupiedWord are already in place.
            base.PropertyHasChanged(property);

            if (ReferenceEquals(property, DataTypeProperty))
            {
                // With a fixed length, the data type only changes OccupiedWord: for a fixed length
                // of 3 and a type whose GetWordCount is 2, OccupiedWord becomes 6 and
                // AddressLength stays 3.
                if (FixedAddressLength != null) UpdateOccupiedWordForFixedAddressLength();
                else
                {
                    // DataTypeChangedRule has already scaled OccupiedWord; the flag keeps the
                    // length update from running a second time, and it is called directly instead.
                    stopTriggerEvent = true;
                    UpdateAddressLengthByOccupiedWord();
                    stopTriggerEvent = false;
                }    
            }
            else if (ReferenceEquals(property, IsLabelAddressProperty) ||
                ReferenceEquals(property, AddressLabelIdProperty) ||
                (ReferenceEquals(property, OccupiedWordProperty) && !stopTriggerEvent) ||
                ReferenceEquals(property, CharInputWordCountProperty))
            {
                // Label switches, label changes, word-count changes and character word-count
                // changes all rederive the length the same way as a data type change. OccupiedWord
                // changes are skipped while stopTriggerEvent is set.
                if (FixedAddressLength != null) UpdateOccupiedWordForFixedAddressLength();
                else UpdateAddressLengthByOccupiedWord();
            }
        }


        /// <summary>
        /// Pins AddressLength to FixedAddressLength and sizes OccupiedWord as word count times
        /// length. The flag stops the OccupiedWord write from re-entering PropertyHasChanged. It
        /// does nothing when FixedAddressLength is null.
        /// </summary>
        public void UpdateOccupiedWordForFixedAddressLength()
        {
            if (FixedAddressLength == null) return;
            stopTriggerEvent = true;
            this.AddressLength = FixedAddressLength.Value;
            this.OccupiedWord = (DataType?.GetWordCount() ?? Hmi.DataType.Word.GetWordCount()) * FixedAddressLength.Value;
            stopTriggerEvent = false;
        }


        /// <summary>
        /// When asked, resets OccupiedWord to one element of the current data type, with Word as
        /// the fallback, and then recomputes AddressLength exactly once while the flag holds back
        /// the change handler.
        /// </summary>
        public void UpdateAddressLength(bool changeOccupiedWord)
        {
            stopTriggerEvent = true;
            if (changeOccupiedWord)
                OccupiedWord = DataType?.GetWordCount() ?? Hmi.DataType.Word.GetWordCount();
            UpdateAddressLengthByOccupiedWord();
            stopTriggerEvent = false;
        }


        /// <summary>
        /// Picks a register width from the label's register, from the variable or device tag's
        /// matching register, or from the raw register. It then turns OccupiedWord into a count of
        /// addresses of that width.
        /// </summary>
        private void UpdateAddressLengthByOccupiedWord()
        {
            bool _isVariableTags = false;
            bool _isArray = false;
            // Both services are null when no project is open. Without the device tag service, a
            // non-label address keeps its current length.
            IDeviceTagLibraryService deviceTagService = HmiServices.ProjectService.CurrentProject?.Services.DeviceTagLibraryService;
            IVariableTagLibraryService variableTagService = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService;
            AddressWidthType addressWidthType = AddressWidthType.None;
            // In label mode, a label that cannot be found leaves the width at None, so
            // AddressLength simply equals OccupiedWord.
            if (IsLabelAddress && AddressLabelId != null && !AddressLabelId.Value.IsEmpty())
            {
                if (AddressLabelService.Labels.TryGetValue(AddressLabelId.Value) is IAddressLabel addressLabel)
                    addressWidthType = addressLabel.Address.RegisterId.GetAddressWidthType();

            }
            else if (Raw == null || Raw.DeviceId == null || deviceTagService == null)

            {
                // Nothing is recomputed when there is no raw device address to size against.
                return;
            }
            else
            {
                var plcId = DeviceService.GetPLCIdByDeviceId(Raw.DeviceId.Value);
                // For tag devices, the width comes from the register whose name equals the tag's
                // data type string. Variable tag devices also report whether the tag is an array.
                if (plcId != null && deviceTagService.IsTagDevice(plcId.Value))
                {
                    var tagDataType = (string)null;

                    if (variableTagService.IsVariableTagDevice(plcId.Value))
                    {
                        _isVariableTags = true;
                        var tag = variableTagService.GetVariableTagByName(Raw?.TagName, Raw.DeviceId.Value);
                        if (tag != null)
                        {
                            tagDataType = tag.DataType;
                            _isArray = tag.IsArray;
                        }
                    }
                    else
                        tagDataType = deviceTagService.GetDataType(Raw?.TagName, plcId.Value);

                    // A missing tag leaves tagDataType null, and no register name equals null, so
                    // that case also reaches the early return below.
                    var register = DeviceService.GetRegInfosByDeviceId(plcId.Value).FirstOrDefault(t => t.Name.Equals(tagDataType));
                    if (register == null)
                    {
                        // With no matching register, AddressLength keeps its previous value and
                        // only the character-length text is cleared.
                        CharInputAddressLength = "";
                        return;
                    }
                    addressWidthType = register.AddressWidth;
                }
                else
                    addressWidthType = Raw?.RegisterId?.AddressWidthType ?? AddressWidthType.None;
            }

            // With no width, or a word register used bit by bit, each occupied word counts as one
            // address.
            if (addressWidthType == AddressWidthType.None || (Raw?.UseWordRegisterAsBit ?? false))
            {
                AddressLength = OccupiedWord;
                return;
            }

            var wordCount = addressWidthType.GetWordCount();
            // Rounds up, so a partly used register still counts: 5 words on a width whose
            // GetWordCount is 2 gives 5 % 2 = 1, so 5 / 2 + 1 = 3 addresses.
            AddressLength = OccupiedWord % wordCount == 0 ? OccupiedWord / wordCount : OccupiedWord / wordCount + 1;
            CharInputAddressLength = "";
            // A non-array variable tag holds the whole string in one address, so AddressLength
            // becomes 1. The row count is only shown as text: 5 character words at width 2 give
            // rowLength 3 and the text "(3)".
            if (_isVariableTags && !_isArray && CharInputWordCount > 0)
            {
                AddressLength = 1;
                var rowLength = (CharInputWordCount % wordCount == 0 ?
                    CharInputWordCount / wordCount :
                    CharInputWordCount / wordCount + 1);
                if (rowLength > 1)
                    CharInputAddressLength = $"({rowLength})";
            }
        }

        /// <summary>
        /// Reacts only to changes inside Raw. Device, register or tag changes resize the address at
        /// once. Device or data type changes also realign the data type and word count with any
        /// numeric or character part that owns this address.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (ReferenceEquals(e.ChildObject, Raw))
            {
                if (e.PropertyChangedArgs.PropertyName == AddressRawInfo.DeviceIdProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressRawInfo.RegisterIdProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressRawInfo.TagNameProperty.Name)
                {
                    UpdateAddressLengthByOccupiedWord();
                }

                // parentPartType is 0 when the address is not under a NumericCharNormalInfo, 1
                // when it is, and 2 when that part is a numeric display or input.
                // numericCharOccupiedWord is the string size in words for character parts. It is
                // set to 1 when a non-array variable tag holds the whole string, and the full size
                // then moves to numericCharOccupiedWordCharInput.
                int numericCharOccupiedWord = 0;
                int numericCharOccupiedWordCharInput = 0;
                bool isVisibleNumericChar = false;
                int parentPartType = 0;

                if (e.ChildObject is AddressRawInfo)
                {
                    var variableTagService = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService;
                    var addressInfo = (e.ChildObject as AddressRawInfo).Parent as NewAddressInfo;
                    if (addressInfo != null)
                    {
                        if (Raw.DeviceId != null)
                        {
                            var plcId = DeviceService.GetPLCIdByDeviceId(Raw.DeviceId.Value);
                            // Only variable tag devices take their data type from the raw address
                            // further down.
                            if (plcId != null && variableTagService.IsVariableTagDevice(plcId.Value))
                            {
                                isVisibleNumericChar = true;
                            }
                        }
                        if (addressInfo.Parent is NumericCharNormalInfo numericCharNormalInfo)
                        {
                            parentPartType = 1;
                            NumericCharInfo numericCharInfo = (numericCharNormalInfo?.Data?.Parent) as NumericCharInfo;

                            if (numericCharInfo.NormalData != null)
                            {
                                if (numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericDisplay ||
                                    numericCharInfo.NormalData.OperationAttrib == OperationAttrib.NumericInput)
                                    parentPartType = 2;

                                if (numericCharInfo.NormalData.OperationAttrib == OperationAttrib.CharDisplay ||
                                    numericCharInfo.NormalData.OperationAttrib == OperationAttrib.CharInput)
                                {
                                    if (numericCharInfo.CharSettingData != null)
                                    {
                                        // Unicode stores one character per word. Other encodings
                                        // pack two characters into a word and round up: 5
                                        // characters on 1 row give (5 + 1) / 2 = 3 words.
                                        numericCharOccupiedWord = numericCharInfo.CharSettingData.Encoding.IsUnicode
                                            ? numericCharInfo.CharSettingData.CharCount * numericCharInfo.CharSettingData.TotalRowCount
                                            : ((numericCharInfo.CharSettingData.CharCount * numericCharInfo.CharSettingData.TotalRowCount + 1) / 2);

                                        if (Raw?.DeviceId != null)
                                        {
                                            var tag = variableTagService.GetVariableTagByName(Raw.TagName, Raw.DeviceId.Value);
                                            if (tag != null && !tag.IsArray)
                                            {
                                                numericCharOccupiedWordCharInput = numericCharOccupiedWord;
                                                numericCharOccupiedWord = 1;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }

                if (e.PropertyChangedArgs.PropertyName == AddressRawInfo.DeviceIdProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressRawInfo.DataTypeProperty.Name)
                {
                    if (e.ChildObject is AddressRawInfo raw)
                    {
                        // The flag is reset first, so moving the address to a device outside a
                        // numeric part hides it again.
                        VisIsNumericChar = false;
                        if (parentPartType != 0)
                        {
                            VisIsNumericChar = true;
                            // Numeric display and input parts lock the data type. Other parts
                            // under a NumericCharNormalInfo leave it editable.
                            IsDataTypeEditable = parentPartType == 1;
                        }

                        if (IsDataTypeEditable)
                        {
                            if (isVisibleNumericChar)
                            {
                                DataType = raw.DataType;
                            }

                            // A plain address takes one element of its data type. A character
                            // input on a non-array tag keeps the full string size. Other character
                            // parts take the packed word count.
                            if (numericCharOccupiedWord == 0)
                            {
                                OccupiedWord = DataType?.GetWordCount() ?? Hmi.DataType.Word.GetWordCount();
                            }
                            else if (numericCharOccupiedWordCharInput > 0)
                            {
                                OccupiedWord = numericCharOccupiedWordCharInput;
                            }
                            else
                            {
                                OccupiedWord = numericCharOccupiedWord;
                            }

                            // A first, word-based length is set here.
                            // UpdateAddressLengthByOccupiedWord can then replace it with one based
                            // on the actual register width, unless it returns early.
                            var wordCount = AddressWidthType.Word.GetWordCount();
                            AddressLength = OccupiedWord % wordCount == 0 ? OccupiedWord / wordCount : OccupiedWord / wordCount + 1;
                            UpdateAddressLengthByOccupiedWord();
                            CharInputAddressLength = "";
                            // Same one-address rule as in UpdateAddressLengthByOccupiedWord, and
                            // it also records the string size in CharInputWordCount. Writing
                            // CharInputWordCount itself triggers another length recomputation in
                            // PropertyHasChanged.
                            if (numericCharOccupiedWordCharInput > 0)
                            {
                                AddressLength = 1;
                                CharInputWordCount = numericCharOccupiedWordCharInput;
                                var rowLength = (CharInputWordCount % wordCount == 0 ?
                                    CharInputWordCount / wordCount :
                                    CharInputWordCount / wordCount + 1);
                                if (rowLength > 1)
                                    CharInputAddressLength = $"({rowLength})";
                            }
                        }
                        else
                        {
                            // When the data type is locked, this object's type is pushed down to
                            // the raw address instead of being read from it.
                            if (DataType != null)
                                raw.DataType = DataType.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rules are registered per primary property. Each one's CanRunInCheckRules setting decides
        /// whether it also runs during LoadCore.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new AddressLabelIdValidateRule());
            BusinessRules.AddRule(new IsLabelAddressRule());
            BusinessRules.AddRule(new UseIndexRule());
            BusinessRules.AddRule(new DataTypeChangedRule());
            BusinessRules.AddRule(new IndexPositionChangedRule());
        }

        /// <summary>
        /// Runs only in label mode, and reports a missing label id or an id that is not among the
        /// service's labels. It always records the current id in _preAddressLabelId, even when the
        /// id is invalid.
        /// </summary>
        private class AddressLabelIdValidateRule : BusinessRule
        {
            public AddressLabelIdValidateRule() : base(AddressLabelIdProperty)
            {
                AffectedProperties.Add(AddressLengthProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var info = (NewAddressInfo)context.Target;
                if (!info.IsLabelAddress) return;
                if (info.AddressLabelId == null) context.AddErrorResult(AddressChecker.GetAddressLabelIsRequiredMessage());
                else if (!info.AddressLabelService.Labels.Contains(info.AddressLabelId.Value))
                    context.AddErrorResult(AddressChecker.GetAddressLabelNotExistsMessage());
                info._preAddressLabelId = info.AddressLabelId;
            }
        }

        /// <summary>
        /// Swaps between the two address forms. Entering label mode restores the remembered label
        /// id and moves Raw into _preRaw. Leaving it restores _preRaw, or builds a blank raw for
        /// the current AddressType, and saves then clears the label id. CanRunAsAffectedProperty is
        /// false, so only direct IsLabelAddress changes and CheckRules trigger the swap.
        /// </summary>
        private class IsLabelAddressRule : PropertyRule
        {
            public IsLabelAddressRule() : base(IsLabelAddressProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
                AffectedProperties.Add(AddressLabelIdProperty);
                AffectedProperties.Add(AddressLengthProperty);
                AffectedProperties.Add(RawProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var info = (NewAddressInfo)context.Target;
                if (info.IsLabelAddress)
                {
                    info.AddOutValueAndSyncData(context, AddressLabelIdProperty, info._preAddressLabelId);
                    info._preRaw = info.Raw;
                    info.AddOutValueAndSyncData(context, RawProperty, null);
                }
                else
                {
                    var raw = info._preRaw ?? info._resolver.Resolve<AddressRawInfo>().Load(new AddressRawData(info.AddressType, info.DeviceService), info.DeviceService, info.AddressLabelService);
                    info.AddOutValueAndSyncData(context, RawProperty, raw);
                    info._preAddressLabelId = info.AddressLabelId;
                    info.AddOutValueAndSyncData(context, AddressLabelIdProperty, null);
                }
            }
        }

        /// <summary>
        /// Turning the index off saves and clears IndexAddress. Turning it on restores the saved
        /// one, or else creates a new Word address. Since it is skipped in CheckRules, loading
        /// never creates or drops an index address.
        /// </summary>
        private class UseIndexRule : PropertyRule
        {
            public UseIndexRule() : base(UseIndexProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(IndexAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var info = (NewAddressInfo)context.Target;
                if (info.UseIndex == false)
                {
                    info._preIndexAddress = info.IndexAddress;
                    info.AddOutValueAndSyncData(context, IndexAddressProperty, null);
                    return;
                }
                var indexAddressInfo = info._preIndexAddress ?? info._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(info.DeviceService, Hmi.DataType.Word, true), info.DeviceService, info.AddressLabelService, DataTypeCase.StandardDataType, true, false);
                info.AddOutValueAndSyncData(context, IndexAddressProperty, indexAddressInfo);
            }
        }

        /// <summary>
        /// Keeps the byte size roughly constant across type changes by scaling OccupiedWord with
        /// the ratio of word counts, multiplying before dividing: 4 words going from count 1 to
        /// count 2 become 8, while 1 word going from count 2 to count 1 gives 0 and is raised to 1.
        /// A null new type counts as 1 word.
        /// </summary>
        public class DataTypeChangedRule : PropertyRule
        {
            public DataTypeChangedRule() : base(DataTypeProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(OccupiedWordProperty);
            }

            protected override void Execute(RuleContext ctx)
            {
                var info = (NewAddressInfo)ctx.Target;
                var preWordCount = info._preDataType.GetWordCount();
                var curWordCount = info.DataType?.GetWordCount() ?? 1;
                if (preWordCount != curWordCount)
                {
                    var newOccupiedWords = info.OccupiedWord * curWordCount / preWordCount;
                    info.AddOutValueAndSyncData(ctx, OccupiedWordProperty, newOccupiedWords == 0 ? 1 : newOccupiedWords);
                }
                // Updated even when the word counts match, so the next change scales from the type
                // in effect now.
                info._preDataType = info.DataType ?? Hmi.DataType.Word;
            }
        }

        /// <summary>
        /// Checks the index position only for an indexed address whose raw tag name resolves to a
        /// variable tag on its device. Any other address passes without an error.
        /// </summary>
        public class IndexPositionChangedRule : PropertyRule
        {
            public IndexPositionChangedRule() : base(IndexPositionProperty)
            { }

            protected override void Execute(RuleContext context)
            {
                var info = (NewAddressInfo)context.Target;
                if (info.UseIndex && info.Raw != null && info.Raw.DeviceId != null)
                {
                    if (HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.GetVariableTagByName(info.Raw?.TagName, info.Raw.DeviceId.Value) != null)
                    {
                        if (!HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.IsIndexPositionValidForVariableTag(info.Raw?.DeviceId, info.Raw?.TagName, info.IndexPosition))
                            context.AddErrorResult(AddressChecker.GetIndexPositionIncorrectMessage());
                    }
                }
            }
        }
    }

}
