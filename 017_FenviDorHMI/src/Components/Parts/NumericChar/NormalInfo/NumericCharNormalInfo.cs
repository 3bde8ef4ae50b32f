/*
 * Holds the normal-section settings of a numeric or character input/display part as a CSLA
 * business object and keeps its addresses and limits consistent. Load copies a stored data record
 * into registered properties inside BypassPropertyChecks and builds the child address, limit and
 * operator objects through the dependency resolver. Later property changes run PropertyHasChanged,
 * which syncs the read and write addresses' data types and word counts with the operation mode,
 * password settings and separate-write flag. The business rules on DataType, IntegerValue and
 * DecimalValue recompute the numeric limits. Load must run first, because the change handlers read
 * Data, DeviceService and AddressLabelService and reuse the cached _pre* objects.
 */
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Core.Extensions;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.NumericLimit;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Models.HMI;
using Csla;
using Csla.Rules;
using System;
using FenviDor.Hmi.Address;
using FenviDor.Device;
using FenviDor.Device.Configuration;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models;
using FenviDor.Hmi.Device;
using FenviDor.Model;
using FenviDor.Hmi;


namespace FenviDor.Hmi.Components.Parts.NumericChar.NormalInfo
{
    // Inside the namespace, so that it comes before the namespace FenviDor.Hmi.Data.
    using Data = FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData.NumericCharNormalData;
    /// <summary>
    /// 数据输入正常
    /// </summary>
    public class NumericCharNormalInfo : DataModelBase<NumericCharNormalInfo, Data>,INumericCharNormal
    {
        #region privateReadonly

        /// <summary>
        /// Creates fresh NewAddressInfo, NumericLimitInfo and NumericOperatorInfo instances, both
        /// in Load and when PropertyHasChanged needs a new write address or operator.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        #endregion

        #region BP

        /// <summary>
        /// OperationAttrib := <see cref="OperationAttrib"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<OperationAttrib> OperationAttribProperty
            = RegisterProperty<OperationAttrib>(c => c.OperationAttrib);

        /// <summary>
        /// OperationAttrib 操作类型
        /// </summary>
        public OperationAttrib OperationAttrib
        {
            get => GetProperty(OperationAttribProperty);
            // Outside Load this set runs the OperationAttrib branch of PropertyHasChanged, which
            // can switch off the separate write address and reset address sizes and data types.
            set => SetProperty(OperationAttribProperty, value);
        }

        /// <summary>
        /// IsPassWord := <see cref="IsPassWord"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<bool> IsPassWordProperty
            = RegisterProperty<bool>(c => c.IsPassWord);

        /// <summary>
        /// IsPassWord 密码输入 .
        /// </summary>
        public bool IsPassWord
        {
            get => GetProperty(IsPassWordProperty);
            // Outside Load, changing this reruns UpdateAddressDataType, but only while the mode is
            // NumericDisplay or NumericInput.
            set => SetProperty(IsPassWordProperty, value);
        }

        /// <summary>
        /// PasswordDataType := <see cref="PasswordDataType"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<DataType> PasswordDataTypeProperty
            = RegisterProperty<DataType>(c => c.PasswordDataType);

        /// <summary>
        /// PasswordDataType
        /// </summary>
        public DataType PasswordDataType
        {
            get => GetProperty(PasswordDataTypeProperty);
            // Like IsPassWord, a change here re-syncs the address data types only in the two
            // numeric modes.
            set => SetProperty(PasswordDataTypeProperty, value);
        }

        /// <summary>
        /// IsReadAndWriteAddressDifferent := <see cref="IsReadAndWriteAddressDifferent"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<bool> IsReadAndWriteAddressDifferentProperty
            = RegisterProperty<bool>(c => c.IsReadAndWriteAddressDifferent);

        /// <summary>
        /// 是否读写地址不一致
        /// </summary>
        public bool IsReadAndWriteAddressDifferent
        {
            get => GetProperty(IsReadAndWriteAddressDifferentProperty);
            // Setting true restores the cached write address or builds a new one; setting false
            // stashes the current write address in _preWriteAddress and clears WriteAddress.
            set => SetProperty(IsReadAndWriteAddressDifferentProperty, value);
        }

        /// <summary>
        /// ReadAddress := <see cref="ReadAddress"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> ReadAddressProperty
            =RegisterProperty<NewAddressInfo>(c => c.ReadAddress, RelationshipTypes.Child);
        /// <summary>
        /// 读取地址
        /// </summary>
        public NewAddressInfo ReadAddress
        {
            get => GetProperty(ReadAddressProperty);
            // Registered as a child relationship, so the read address object is owned by this
            // part.
            set => SetProperty(ReadAddressProperty, value);
        }

        /// <summary>
        /// WriteAddress := <see cref="WriteAddress"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> WriteAddressProperty
            = RegisterProperty<NewAddressInfo>(c => c.WriteAddress, RelationshipTypes.Child);
        /// <summary>
        /// 写入地址
        /// </summary>
        public NewAddressInfo WriteAddress
        {
            get => GetProperty(WriteAddressProperty);
            set => SetProperty(WriteAddressProperty, value);
        }

        /// <inheritdoc />
        INewAddress INumericCharNormal.ReadAddress => ReadAddress;

        /// <inheritdoc />
        INewAddress INumericCharNormal.WriteAddress => WriteAddress;

        /// <summary>
        /// DataType := <see cref="DataType"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypeProperty
            = RegisterProperty<DataType>(c => c.DataType);

        /// <summary>
        /// DataType
        /// </summary>
        public DataType DataType
        {
            get => GetProperty(DataTypeProperty);
            // A change fires DataTypeRule, which feeds 4 for IntegerValue and 0 for DecimalValue
            // to AddOutValueAndSyncData and lists both as affected properties, so the limit rules
            // run afterwards.
            set => SetProperty(DataTypeProperty, value);
        }

        /// <summary>
        /// NumericLimit := <see cref="NumericLimit"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<NumericLimitInfo> NumericLimitProperty
            = RegisterProperty<NumericLimitInfo>(c => c.NumericLimit, RelationshipTypes.Child);

        /// <summary>
        /// NumericLimit
        /// </summary>
        public NumericLimitInfo NumericLimit
        {
            get => GetProperty(NumericLimitProperty);
            set => SetProperty(NumericLimitProperty, value);
        }

        /// <summary>
        /// DecimalValue := <see cref="DecimalValue"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<int> DecimalValueProperty
            = RegisterProperty<int>(c => c.DecimalValue);

        /// <summary>
        /// DecimalValue
        /// </summary>
        public int DecimalValue
        {
            get => GetProperty(DecimalValueProperty);
            // A change fires DecimalValueRule, which rebuilds both numeric limits from the digit
            // counts and DataType.
            set => SetProperty(DecimalValueProperty, value);
        }

        /// <summary>
        /// IntegerValue := <see cref="IntegerValue"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<int> IntegerValueProperty
            = RegisterProperty<int>(c => c.IntegerValue);

        /// <summary>
        /// IntegerValue
        /// </summary>
        public int IntegerValue
        {
            get => GetProperty(IntegerValueProperty);
            // A change fires IntegerValueRule, which recomputes the limit range in the same way as
            // DecimalValue.
            set => SetProperty(IntegerValueProperty, value);
        }

        /// <summary>
        /// UseNumericalOperator := <see cref="UseNumericalOperator"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<bool> UseNumericalOperatorProperty
            = RegisterProperty<bool>(c => c.UseNumericalOperator);

        /// <summary>
        /// UseNumericalOperator
        /// </summary>
        public bool UseNumericalOperator
        {
            get => GetProperty(UseNumericalOperatorProperty);
            // Setting true restores the cached operator or creates one, but only while Parent is
            // set; setting false stashes the operator and clears it.
            set => SetProperty(UseNumericalOperatorProperty, value);
        }

        /// <summary>
        /// NumericOperator := <see cref="NumericOperator"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<NumericOperatorInfo> NumericOperatorProperty
            = RegisterProperty<NumericOperatorInfo>(c => c.NumericOperator, RelationshipTypes.Child);

        /// <summary>
        /// NumericOperator 系数
        /// </summary>
        public NumericOperatorInfo NumericOperator
        {
            get => GetProperty(NumericOperatorProperty);
            set => SetProperty(NumericOperatorProperty, value);
        }

        /// <summary>
        /// IsShowPlus := <see cref="IsShowPlus"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowPlusProperty
            = RegisterProperty<bool>(c => c.IsShowPlus);

        /// <summary>
        /// IsShowPlus
        /// </summary>
        public bool IsShowPlus
        {
            get => GetProperty(IsShowPlusProperty);
            set => SetProperty(IsShowPlusProperty, value);
        }

        /// <summary>
        /// IsLeadZero := <see cref="IsLeadZero"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<bool> IsLeadZeroProperty
            = RegisterProperty<bool>(c => c.IsLeadZero);

        /// <summary>
        /// IsLeadZero
        /// </summary>
        public bool IsLeadZero
        {
            get => GetProperty(IsLeadZeroProperty);
            set => SetProperty(IsLeadZeroProperty, value);
        }

        /// <summary>
        /// IsShowZero := <see cref="IsShowZero"/> Getter(Property Information):
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowZeroProperty
            = RegisterProperty<bool>(c => c.IsShowZero);

        /// <summary>
        /// IsShowZero
        /// </summary>
        public bool IsShowZero
        {
            get => GetProperty(IsShowZeroProperty);
            set => SetProperty(IsShowZeroProperty, value);
        }

        #endregion

        #region .Ctor

        /// <inheritdoc />
        public NumericCharNormalInfo([NotNull] IDependencyResolver resolver)
        {
            // A null resolver is rejected at construction, since every later child object is
            // created through it.
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

        }
        /// <summary>
        /// irsIsScientificNotation := <see cref="IsScientificNotation"/> Getter(Property Information):
        /// IsScientificNotation 是否科学计数
        /// </summary>
        public static readonly PropertyInfo<bool> IsScientificNotationProperty
            = RegisterProperty<bool>(c => c.IsScientificNotation);

        /// <summary>
        /// Copied from the data record in Load; no other logic in this class reads it.
        /// </summary>
        public bool IsScientificNotation
        {
            get => GetProperty(IsScientificNotationProperty);
            set => SetProperty(IsScientificNotationProperty, value);
        }

        /// <summary>
        /// irsScientificMantissa := <see cref="ScientificMantissa"/> Getter(Property Information):
        /// ScientificMantissa 输入数值
        /// </summary>
        public static readonly PropertyInfo<int> ScientificMantissaProperty
            = RegisterProperty<int>(c => c.ScientificMantissa);

        public int ScientificMantissa
        {
            get => GetProperty(ScientificMantissaProperty);
            set => SetProperty(ScientificMantissaProperty, value);
        }

        /// <summary>
        /// IsFilterReadOnly := <see cref="IsFilterReadOnly"/> Getter(Property Information):
        /// IsFilterReadOnly 只读地址生成键盘时候是否过滤
        /// </summary>
        public static readonly PropertyInfo<bool> IsFilterReadOnlyProperty
            = RegisterProperty<bool>(c => c.IsFilterReadOnly);

        /// <summary>
        /// Copied from the data record in Load; this class does not read it elsewhere.
        /// </summary>
        public bool IsFilterReadOnly
        {
            get => GetProperty(IsFilterReadOnlyProperty);
            set => SetProperty(IsFilterReadOnlyProperty, value);
        }

        #endregion

        #region Method

        /// <inheritdoc />
        public NumericCharNormalInfo Load([NotNull] Data data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            // The null check comes before assigning Data, because later steps and change handlers
            // read the record through Data.
            if (data == null) throw new ArgumentNullException(nameof(data));
            Data = data;
            // The services are stored so PropertyHasChanged can pass them to new address and
            // operator objects long after Load returns.
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            // Under BypassPropertyChecks the CSLA setters run neither business rules nor
            // PropertyHasChanged, so loading does not trigger the mode-switch and limit-recompute
            // logic.
            using (BypassPropertyChecks)
            {
                // Seeds the previous mode from the stored one, so the first later mode change is
                // compared against the loaded mode.
                _preOperationAttrib = Data.OperationAttrib;
                OperationAttrib = data.OperationAttrib;
                IsPassWord = data.IsPassWord;
                PasswordDataType = data.PasswordDataType;
                IsReadAndWriteAddressDifferent = data.IsReadAndWriteAddressDifferent;
                ReadAddress = _resolver.Resolve<NewAddressInfo>().Load(data.ReadAddress, deviceService, addressLabelService,DataTypeCase.BitOrWordExtend);
                // A UInt32 password occupies two words, so the read address is widened to match
                // the stored password type.
                if (data.IsPassWord && data.PasswordDataType == DataType.UInt32)
                {
                    ReadAddress.OccupiedWord = 2;
                }

                // Both addresses are marked as numeric/char addresses and get a fixed data type;
                // the same pair of settings is applied wherever a write address is created or
                // restored.
                ReadAddress.VisIsNumericChar = true;
                ReadAddress.IsDataTypeEditable = false;
                // Raw can be null for an empty address, so the flag is only cleared when raw
                // address data exists.
                if (ReadAddress.Raw != null)
                {
                    ReadAddress.Raw.UseWordRegisterAsBit = false;//数据型不校验使用字寄存器表示位
                }
                // The write address is built only when the record says the addresses differ;
                // otherwise it keeps its default until IsReadAndWriteAddressDifferent is later
                // set.
                if (data.IsReadAndWriteAddressDifferent)
                {
                    WriteAddress = _resolver.Resolve<NewAddressInfo>().Load(data.WriteAddress, deviceService, addressLabelService, DataTypeCase.BitOrWordExtend);
                    WriteAddress.VisIsNumericChar = true;
                    WriteAddress.IsDataTypeEditable = false;
                    if (WriteAddress.Raw != null)
                    {
                        WriteAddress.Raw.UseWordRegisterAsBit = false;//数据型不校验使用字寄存器表示位
                    }
                }
                // DataType is assigned before the limit is loaded, because NumericLimitInfo.Load
                // receives it.
                DataType = data.DataType;
                IntegerValue = data.IntegerValue;
                DecimalValue = data.DecimalValue;
                IsShowPlus = data.IsShowPlus;
                IsLeadZero = data.IsLeadZero;
                NumericLimit = _resolver.Resolve<NumericLimitInfo>().Load(data.NumericLimit, deviceService, addressLabelService, DataType,DataTypeCase.NumericLimit);
                //修复下默认值有问题
                if (NumericLimit.MaxLimit.Constant != null && DataType == DataType.Word && NumericLimit.MaxLimit.Constant.ToString() == "65535" && IntegerValue+DecimalValue == 4)
                {
                    // Example: a Word part with 4 integer digits and 0 decimals whose stored
                    // maximum is 65535 gets 9999, the largest value four digits can show; any
                    // other digit split or data type is left as stored.
                    NumericLimit.MaxLimit.Constant = 9999;
                }
                IsShowZero = data.IsShowZero;
                UseNumericalOperator = data.UseNumericalOperator;
                // The operator object is loaded even when UseNumericalOperator is false; it is
                // only cleared by a later change to that flag.
                NumericOperator = _resolver.Resolve<NumericOperatorInfo>().Load(data.NumericOperator, deviceService, addressLabelService);
                IsScientificNotation = data.IsScientificNotation;
                ScientificMantissa = data.ScientificMantissa;
                IsFilterReadOnly = data.IsFilterReadOnly;

            }

            // Returns the same instance so callers can chain the resolve and load steps.
            return this;
        }

        /// <inheritdoc />
        protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
        {
            // Exactly one branch runs per change, and base.PropertyHasChanged is called afterwards
            // in every case.
            if (property == IsReadAndWriteAddressDifferentProperty)
            {
                if (IsReadAndWriteAddressDifferent)
                {
                    // Example: switching the flag off then on returns the same address object
                    // through _preWriteAddress. A new address is built only the first time, and it
                    // needs ReadAddress.DataType to have a value because .Value is read.
                    WriteAddress = _preWriteAddress ?? _resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(DeviceService,ReadAddress.DataType.Value,true), DeviceService, AddressLabelService,DataTypeCase.BitOrWordExtend, true, true);
                    WriteAddress.VisIsNumericChar = true;
                    WriteAddress.IsDataTypeEditable = false;
                    // The write address always takes the read address's word count, so both cover
                    // the same register span.
                    WriteAddress.OccupiedWord = ReadAddress.OccupiedWord;
                    // In numeric modes the write data type follows the read address and the
                    // character word count is zeroed; in character modes only the character word
                    // count is aligned to the read address's word count.
                    if (OperationAttrib == OperationAttrib.NumericDisplay || OperationAttrib == OperationAttrib.NumericInput)
                    {
                        WriteAddress.DataType = ReadAddress.DataType.Value;
                        WriteAddress.CharInputWordCount = 0;
                    }
                    else if (WriteAddress.CharInputWordCount != ReadAddress.OccupiedWord)
                    {
                        WriteAddress.CharInputWordCount = ReadAddress.OccupiedWord;
                    }
                }
                else
                {
                    // The outgoing address keeps its numeric/char flags while cached, so restoring
                    // it needs no extra setup.
                    _preWriteAddress = WriteAddress;
                    _preWriteAddress.VisIsNumericChar = true;
                    _preWriteAddress.IsDataTypeEditable = false;
                    WriteAddress = null;
                }
            }
            else if (property == OperationAttribProperty)
            {
                // The display modes only read, so the separate write address is switched off. That assignment
                // re-enters this method through the IsReadAndWriteAddressDifferent branch.
                if (OperationAttrib == OperationAttrib.CharDisplay || OperationAttrib == OperationAttrib.NumericDisplay)
                {
                    // When the flag is already false CSLA sees no change, so the write-address
                    // branch does not run again.
                    IsReadAndWriteAddressDifferent = false;
                }

                if (OperationAttrib == OperationAttrib.NumericDisplay || OperationAttrib == OperationAttrib.NumericInput)
                {
                    // Word counts and data types are reset only when leaving a character mode
                    // (CharDisplay or CharInput) for a numeric one (NumericDisplay or NumericInput). Switching
                    // between the two numeric modes leaves the address sizes as they are.
                    if (_preOperationAttrib == OperationAttrib.CharDisplay || _preOperationAttrib == OperationAttrib.CharInput)
                    {
                        // The reset to one Word comes first, and UpdateAddressDataType then
                        // overrides the type from the password type or the parent's settings.
                        InitOccupiedWord();
                        UpdateAddressDataType();
                    }
                }

                if (OperationAttrib == OperationAttrib.NumericDisplay || OperationAttrib == OperationAttrib.NumericInput)
                {
                    // Numeric modes never use a character word count, so it is zeroed on the read
                    // address and, if present, on the write address.
                    ReadAddress.CharInputWordCount = 0;
                    ReadAddress.IsDataTypeEditable = false;
                    if (IsReadAndWriteAddressDifferent)
                    {
                        WriteAddress.CharInputWordCount = 0;
                        WriteAddress.IsDataTypeEditable = false;
                    }
                }

                // Character modes recompute word counts from the character settings after the
                // numeric/char flags on the addresses are set.
                if (OperationAttrib == OperationAttrib.CharDisplay
                    || OperationAttrib == OperationAttrib.CharInput)
                {
                    //必须放在地址VisIsNumericChar赋值之后
                    UpdateAddressOccupiedWords();
                }

                // The mode is recorded only after all checks, so the next change compares against
                // this one rather than the mode before it.
                _preOperationAttrib = OperationAttrib;
            }
            else if (property == IsPassWordProperty
                     || property == PasswordDataTypeProperty)
            {
                //2021-4-15 19:49:16参考监控组态不支持密码开启后，对可写入情况做区分
                if (OperationAttrib == OperationAttrib.NumericDisplay || OperationAttrib == OperationAttrib.NumericInput)
                {
                    // In character modes the data type is left alone, since
                    // UpdateAddressOccupiedWords derives it instead.
                    UpdateAddressDataType();
                }
            }else if (property == UseNumericalOperatorProperty)
            {
                if (UseNumericalOperator)
                {
                    // Without a parent nothing is created, and NumericOperator keeps whatever
                    // value it had.
                    if (Parent != null)
                    {
                        DataType dataType = DataType;
                        // A fresh operator is built from the part's current DataType; a cached
                        // operator keeps its own type.
                        var numericOperatorData = new NumericOperatorData(true, dataType);
                        NumericOperator = _preNumericOperator ?? _resolver.Resolve<NumericOperatorInfo>().Load(numericOperatorData, DeviceService, AddressLabelService);
                    }
                }
                else
                {
                    // The operator is cached before clearing, so turning the flag back on restores
                    // the same object and its settings.
                    _preNumericOperator = NumericOperator;
                    NumericOperator = null;
                }
            }
            // The base call runs after the synchronisation, so the later CSLA change handling sees
            // the updated addresses.
            base.PropertyHasChanged(property);
        }

        /// <summary>
        /// 更新地址占用字
        /// </summary>
        public void UpdateAddressOccupiedWords()
        {
            // Everything comes from the current project's services; with no open project the
            // method returns before changing anything.
            var project = HmiServices.ProjectService.CurrentProject;
            var device = HmiServices.ProjectService.CurrentProject?.Services.DeviceTagLibraryService;
            var addresslabel = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService;
            // The character settings are read from the parent NumericCharInfo of the data record.
            var parent = Data.Parent as NumericCharInfo;
            // Returns with no changes when no project is open, the read address is missing or the
            // parent has no character settings.
            if (project is null || ReadAddress is null || parent.CharSettingData is null) return;
            int occupiedWord=0;
            var readdatatype = default(DataType?);
            var wirtedataytype = default(DataType?);
            var readistable = false;
            var writeistable = false;
            //设置读取字符OccupiedWord的值并计算
            if (parent.CharSettingData.Encoding.IsUnicode)
            {
                // Unicode text takes one word per character. Example: CharCount 5 and
                // TotalRowCount 2 give 10 words.
                occupiedWord = parent.CharSettingData.CharCount * parent.CharSettingData.TotalRowCount;
            }
            else
            {
                // Other encodings pack two characters per word, rounded up. Example: 5 characters
                // by 1 row gives (5 + 1) / 2 = 3 words.
                occupiedWord = (parent.CharSettingData.CharCount * parent.CharSettingData.TotalRowCount +1) / 2;
            }
            // 读取地址为变量标签且不为数组则设置读取地址数据类型可选
            var readRaw = this.ReadAddress.Raw;
            // Only an address bound to a device can be a variable tag, so the lookup is skipped
            // otherwise.
            if (readRaw?.DeviceId != null)
            {
                var variabletag = addresslabel.GetVariableTagByName(this.ReadAddress.Raw.TagName, this.ReadAddress.Raw.DeviceId.Value);
                if (variabletag != null && !variabletag.IsArray)
                {
                    // For a non-array variable tag the register's default data type is used and
                    // the data type becomes editable; array tags or unknown names leave
                    // readdatatype null.
                    readdatatype = addresslabel.GetRegisterByVariableTagItemDataType(this.ReadAddress.Raw.DeviceId.Value, variabletag.DataType)?.DefaultDataType;
                    readistable = true;
                }
            }
            if (IsReadAndWriteAddressDifferent)
            {
                if (WriteAddress.Raw?.Device != null)
                {
                    // The write address is looked up the same way, and the lookup is only done
                    // when a separate write address is in use.
                    var variabletag = addresslabel.GetVariableTagByName(this.WriteAddress.Raw.TagName, this.WriteAddress.Raw.DeviceId.Value);
                    if (variabletag != null && !variabletag.IsArray)
                    {
                        //变量标签不为数组
                        wirtedataytype = addresslabel.GetRegisterByVariableTagItemDataType(this.WriteAddress.Raw.DeviceId.Value, variabletag.DataType)?.DefaultDataType;
                        writeistable = true;
                    }
                }
            }
            // 设置读地址OccupiedWord的CharInputWordCount值并计算
            this.ReadAddress.DataType = readdatatype ?? this.ReadAddress.DataType.GetValueOrDefault();
            this.ReadAddress.OccupiedWord = occupiedWord;
            // The occupied word count and the character word count get the same computed value, so
            // they stay equal in character modes.
            this.ReadAddress.CharInputWordCount = occupiedWord;
            // The data type can be edited only when the address is a non-array variable tag; every
            // other address gets a locked type.
            this.ReadAddress.IsDataTypeEditable = readistable;
            if (IsReadAndWriteAddressDifferent)
            {
                // The write address mirrors the read address's setup, using its own variable tag
                // result for the data type and editability.
                this.WriteAddress.DataType = wirtedataytype ?? this.WriteAddress.DataType.GetValueOrDefault();
                this.WriteAddress.OccupiedWord = occupiedWord;
                this.WriteAddress.CharInputWordCount = occupiedWord;
                this.WriteAddress.IsDataTypeEditable = writeistable;
            }
        }

        /// <summary>
        /// 同步数据类型
        /// </summary>
        private void UpdateAddressDataType()
        {
            // With a password the address type comes from PasswordDataType, and the read address's
            // word count follows that type's word count, defaulting to UInt16 if the type is null.
            if (IsPassWord)
            {
                ReadAddress.DataType = PasswordDataType;
                ReadAddress.OccupiedWord = (ReadAddress.DataType ?? DataType.UInt16).GetWordCount();
                if (IsReadAndWriteAddressDifferent)
                {
                    WriteAddress.DataType = PasswordDataType;
                }
            }
            else
            {
                // Without a password the read type comes from the parent's NormalData and the
                // write type from its NumericSetingData, so the two addresses can end up with
                // different types.
                var parentInfo = (Data.Parent as NumericCharInfo);
                ReadAddress.DataType = parentInfo.NormalData.DataType;
                if (IsReadAndWriteAddressDifferent)
                {
                    WriteAddress.DataType = parentInfo.NumericSetingData.DataType;
                }
            }
        }
        /// <summary>
        /// Cached operator kept while UseNumericalOperator is off, so re-enabling restores its
        /// previous settings.
        /// </summary>
        NumericOperatorInfo _preNumericOperator;
        /// <summary>
        /// 初始化占用字
        /// </summary>
        private void InitOccupiedWord()
        {
            // Resets to a single Word, the starting point used when moving from a character mode
            // to a numeric mode.
            ReadAddress.OccupiedWord = 1;
            ReadAddress.DataType = DataType.Word;
            if (IsReadAndWriteAddressDifferent)
            {
                WriteAddress.OccupiedWord = 1;
                WriteAddress.DataType = DataType.Word;
            }
        }

        public void InitNumericLimitDataType()
        {
            // The current constants are captured before the data type changes, so they can be
            // converted into the new type at the end.
            object min = NumericLimit.MinLimit.Constant;
            object max = NumericLimit.MaxLimit.Constant;
            NumericLimit.MinLimit.DataType = DataType;
            NumericLimit.MaxLimit.DataType = DataType;
            if (DataType == DataType.Float)
            {
                // Float limits are formatted with as many decimals as DecimalValue. Example:
                // DecimalValue 2 gives "F2".
                NumericLimit.MinLimit.FormatString = "F" + DecimalValue.ToString();
                NumericLimit.MaxLimit.FormatString = "F" + DecimalValue.ToString();
            }

            // The allowed range comes from the digit counts and data type, and both limits get the
            // same bounds so each constant must fall within it.
            DataTypeHelper.GetMinMaxValue(out var minLimit, out var maxLimit, IntegerValue, DecimalValue, DataType);
            NumericLimit.MaxLimit.Maximum = maxLimit;
            NumericLimit.MaxLimit.Minimum = minLimit;
            NumericLimit.MinLimit.Maximum = maxLimit;
            NumericLimit.MinLimit.Minimum = minLimit;
            // The captured constants are converted to the new data type, so a limit typed for the
            // old DataType does not keep a value of the wrong type.
            NumericLimit.MinLimit.Constant = DataTypeHelper.ConvertDataType(min, DataType);
            NumericLimit.MaxLimit.Constant = DataTypeHelper.ConvertDataType(max, DataType);
        }

        #endregion

        #region BR

        /// <inheritdoc />
        protected override void AddBusinessRules()
        {
            // The three rules chain: a DataType change resets the digit counts, and those
            // properties are listed as affected, so the limit rules run next.
            base.AddBusinessRules();
            BusinessRules.AddRule(new DataTypeRule());
            BusinessRules.AddRule(new IntegerValueRule());
            BusinessRules.AddRule(new DecimalValueRule());
        }

        /// <summary>
        /// Shared by the IntegerValue and DecimalValue rules: it computes the range for the digit
        /// counts and data type and re-initialises both limits with it. The maximum limit gets the
        /// upper bound as its value and the minimum limit gets the lower bound.
        /// </summary>
        private static void UpdateNumericLimit(RuleContext context)
        {
            var target = (NumericCharNormalInfo)context.Target;
            DataTypeHelper.GetMinMaxValue(out object min, out object max, target.IntegerValue, target.DecimalValue, target.DataType);
            target.NumericLimit.MaxLimit.Init(max, min, target.DataType,max,target.DecimalValue);
            target.NumericLimit.MinLimit.Init(max, min, target.DataType, min, target.DecimalValue);
        }

        /// <summary>
        /// 同步数据类型规则
        /// </summary>
        private class DataTypeRule : PropertyRule
        {
            public DataTypeRule() : base(DataTypeProperty)
            {
                // CanRunInCheckRules is false, so this rule runs only on a DataType change and not
                // during a full CheckRules pass; otherwise validation would reset the digit
                // counts.
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = false;
                AffectedProperties.Add(IntegerValueProperty);
                AffectedProperties.Add(DecimalValueProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (NumericCharNormalInfo)context.Target;
                // A DataType change sets the digits back to 4 integer and 0 decimal places through
                // AddOutValueAndSyncData.
                target.AddOutValueAndSyncData(context, IntegerValueProperty, 4);
                target.AddOutValueAndSyncData(context, DecimalValueProperty, 0);
            }
        }

        private class IntegerValueRule : PropertyRule
        {
            public IntegerValueRule() : base(IntegerValueProperty)
            {
                // It also runs as an affected property of DataTypeRule, so the limits follow a
                // data type change after the digit reset.
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = false;
            }

            protected override void Execute(RuleContext context)
            {
                UpdateNumericLimit(context);
            }
        }
        private class DecimalValueRule : PropertyRule
        {
            public DecimalValueRule() : base(DecimalValueProperty)
            {
                // Configured like IntegerValueRule, so a change to either digit count rebuilds
                // both limits.
                CanRunAsAffectedProperty = true;
                CanRunInCheckRules = false;
            }

            protected override void Execute(RuleContext context)
            {
                UpdateNumericLimit(context);
            }
        }
        #endregion


        /// <summary>
        /// Write address cached while IsReadAndWriteAddressDifferent is false, so switching it back
        /// on restores the same object.
        /// </summary>
        private NewAddressInfo _preWriteAddress;
        /// <summary>
        /// Mode before the latest change; PropertyHasChanged compares against it to detect a move
        /// from a character mode to a numeric one.
        /// </summary>
        private OperationAttrib _preOperationAttrib;

        /// <summary>
        /// Assigned only in Load and used later when PropertyHasChanged builds new address or
        /// operator objects.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        /// <summary>
        /// Assigned only in Load, alongside DeviceService, and passed to every child object created
        /// after loading.
        /// </summary>
        public IAddressLabelService AddressLabelService { get; private set; }
    }
}
