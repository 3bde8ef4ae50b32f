/*
 * Holds the general settings of a numeric or character element as a CSLA business object:
 * operation mode, password flag, read and optional write address, display format, value limits,
 * numeric operation and scientific notation. One constructor builds a new element from a dto's
 * settings but makes fresh addresses from the current project's device service. The other restores
 * a saved element, addresses included, with property checks bypassed. SaveTo writes the same
 * fields back to a dto, and the write address is in the dto and in the object only while
 * IsReadAndWriteAddressDifferent is true.
 */
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Common;
using FenviDor.Components.Common.NumericLimit;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Reference;
using System;
using System.Collections.Generic;
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData
{
    /// <summary>
    /// Marked serializable and derived from ReversableBusinessBase, so its registered properties
    /// are kept through CSLA's GetProperty and SetProperty rather than in backing fields.
    /// </summary>
    [System.Serializable]
    public class NumericCharNormalData : ReversableBusinessBase<NumericCharNormalData>
                                       , INumericCharNormal
    {
        #region OperationAttrib

        /// <summary>
        /// 元件操作属性
        /// </summary>
        public static readonly PropertyInfo<OperationAttrib> OperationAttribProperty
            = RegisterProperty<OperationAttrib>(c => c.OperationAttrib);

        public OperationAttrib OperationAttrib
        {
            get { return GetProperty(OperationAttribProperty); }
            set { SetProperty(OperationAttribProperty, value); }
        }

        #endregion OperationAttrib

        #region Ispassword

        /// <summary>
        /// Whether the element works as a password field; PasswordDataType is the data type paired
        /// with it and is copied to and from the dto whatever this flag is.
        /// </summary>
        public static readonly PropertyInfo<bool> IsPassWordProperty
            = RegisterProperty<bool>(c => c.IsPassWord);

        public bool IsPassWord
        {
            get { return GetProperty(IsPassWordProperty); }
            set { SetProperty(IsPassWordProperty, value); }
        }
        public static readonly PropertyInfo<DataType> PasswordDataTypeProperty
            = RegisterProperty<DataType>(c => c.PasswordDataType);

        public DataType PasswordDataType
        {
            get { return GetProperty(PasswordDataTypeProperty); }
            set { SetProperty(PasswordDataTypeProperty, value); }
        }

        #endregion Ispassword

        #region IsReadAndWriteAddressDifferent

        /// <summary>
        /// 读写地址不同
        /// </summary>
        public static readonly PropertyInfo<bool> IsReadAndWriteAddressDifferentProperty
            = RegisterProperty<bool>(c => c.IsReadAndWriteAddressDifferent);

        /// <summary>
        /// Decides whether WriteAddress exists at all: both constructors create it and SaveTo
        /// stores it only when this is true, and the location manager refuses the WriteAddress
        /// frame when it is false.
        /// </summary>
        public bool IsReadAndWriteAddressDifferent
        {
            get { return GetProperty(IsReadAndWriteAddressDifferentProperty); }
            set { SetProperty(IsReadAndWriteAddressDifferentProperty, value); }
        }

        #endregion IsReadAndWriteAddressDifferent

        #region ReadAddress

        /// <summary>
        /// 读取地址
        /// </summary>
        public static readonly PropertyInfo<AddressData> ReadAddressProperty
            = RegisterProperty<AddressData>(c => c.ReadAddress, RelationshipTypes.Child);

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the address as a child of this
        /// element; both constructors always set it.
        /// </summary>
        public AddressData ReadAddress
        {
            get { return GetProperty(ReadAddressProperty); }
            set { SetProperty(ReadAddressProperty, value); }
        }

        /// <summary>
        /// Explicit interface member that hands out the same AddressData under the INewAddress view
        /// used by callers of INumericCharNormal.
        /// </summary>
        INewAddress INumericCharNormal.ReadAddress
        {
            get { return ReadAddress; }
        }

        #endregion ReadAddress

        #region WriteAddress

        /// <summary>
        /// 写入地址
        /// </summary>
        public static readonly PropertyInfo<AddressData> WriteAddressProperty
            = RegisterProperty<AddressData>(c => c.WriteAddress, RelationshipTypes.Child);

        /// <summary>
        /// Null unless IsReadAndWriteAddressDifferent was true when the element was built or
        /// loaded; setting the flag later does not create it.
        /// </summary>
        public AddressData WriteAddress
        {
            get { return GetProperty(WriteAddressProperty); }
            set { SetProperty(WriteAddressProperty, value); }
        }

        /// <summary>
        /// Returns the WriteAddress value as it is, so callers of INumericCharNormal can get null
        /// when read and write addresses are the same.
        /// </summary>
        INewAddress INumericCharNormal.WriteAddress
        {
            get { return WriteAddress; }
        }

        #endregion WriteAddress

        #region DataType

        /// <summary>
        /// 显示数值数据类型
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypeProperty
            = RegisterProperty<DataType>(c => c.DataType);

        /// <summary>
        /// Also chooses the default numeric operation setting when the dto carries none, since both
        /// constructors pass it to NumericOperatorSettingDto.Default.
        /// </summary>
        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        #endregion DataType

        #region IntegerValue

        /// <summary>
        /// 整数位数
        /// </summary>
        public static readonly PropertyInfo<int> IntegerValueProperty
            = RegisterProperty<int>(c => c.IntegerValue);

        public int IntegerValue
        {
            get { return GetProperty(IntegerValueProperty); }
            set { SetProperty(IntegerValueProperty, value); }
        }

        #endregion IntegerValue

        #region DecimalValue

        /// <summary>
        /// 小数位数
        /// </summary>
        public static readonly PropertyInfo<int> DecimalValueProperty
            = RegisterProperty<int>(c => c.DecimalValue);

        public int DecimalValue
        {
            get { return GetProperty(DecimalValueProperty); }
            set { SetProperty(DecimalValueProperty, value); }
        }

        #endregion DecimalValue

        #region IsShowPlus

        /// <summary>
        /// 是否显示正号
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowPlusProperty
            = RegisterProperty<bool>(c => c.IsShowPlus);

        public bool IsShowPlus
        {
            get { return GetProperty(IsShowPlusProperty); }
            set { SetProperty(IsShowPlusProperty, value); }
        }

        #endregion IsShowPlus

        #region IsLeadZero

        /// <summary>
        /// 输入是否带有前导零
        /// </summary>
        public static readonly PropertyInfo<bool> IsLeadZeroProperty
            = RegisterProperty<bool>(c => c.IsLeadZero);

        public bool IsLeadZero
        {
            get { return GetProperty(IsLeadZeroProperty); }
            set { SetProperty(IsLeadZeroProperty, value); }
        }

        #endregion IsLeadZero

        #region NumericLimit

        /// <summary>
        /// 取值范围
        /// </summary>
        public static readonly PropertyInfo<NumericLimitData> NumericLimitProperty
            = RegisterProperty<NumericLimitData>(c => c.NumericLimit, RelationshipTypes.Child);

        /// <summary>
        /// Child object built from the dto's limit block; the constructors fill in any missing
        /// minimum or maximum on the dto first, so it is always built from a block with both
        /// bounds.
        /// </summary>
        public NumericLimitData NumericLimit
        {
            get { return GetProperty(NumericLimitProperty); }
            set { SetProperty(NumericLimitProperty, value); }
        }

        #endregion NumericLimit

        #region UseNumericalOperator

        /// <summary>
        /// 启用数值运算
        /// </summary>
        public static readonly PropertyInfo<bool> UseNumericalOperatorProperty
            = RegisterProperty<bool>(c => c.UseNumericalOperator);

        public bool UseNumericalOperator
        {
            get { return GetProperty(UseNumericalOperatorProperty); }
            set { SetProperty(UseNumericalOperatorProperty, value); }
        }

        #endregion UseNumericalOperator

        #region NumericOperator

        /// <summary>
        /// 处理数值运算
        /// </summary>
        public static readonly PropertyInfo<NumericOperatorData> NumericOperatorProperty
            = RegisterProperty<NumericOperatorData>(c => c.NumericOperator, RelationshipTypes.Child);

        /// <summary>
        /// Child object; when the dto has none, the constructors make one from the default setting
        /// for DataType.
        /// </summary>
        public NumericOperatorData NumericOperator
        {
            get { return GetProperty(NumericOperatorProperty); }
            set { SetProperty(NumericOperatorProperty, value); }
        }

        #endregion NumericOperator

        #region IsShowZero

        /// <summary>
        /// 前导零显示为空白
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowZeroProperty
            = RegisterProperty<bool>(c => c.IsShowZero);

        public bool IsShowZero
        {
            get { return GetProperty(IsShowZeroProperty); }
            set { SetProperty(IsShowZeroProperty, value); }
        }

        #endregion IsShowZero

        #region IsScientificNotation

        /// <summary>
        /// 是否科学记数法显示数字
        /// </summary>
        public static readonly PropertyInfo<bool> IsScientificNotationProperty
            = RegisterProperty<bool>(c => c.IsScientificNotation);

        public bool IsScientificNotation
        {
            get { return GetProperty(IsScientificNotationProperty); }
            set { SetProperty(IsScientificNotationProperty, value); }
        }

        #endregion IsScientificNotation

        #region ScientificMantissa

        /// <summary>
        /// 尾数位数
        /// </summary>
        public static readonly PropertyInfo<int> ScientificMantissaProperty
            = RegisterProperty<int>(c => c.ScientificMantissa);

        public int ScientificMantissa
        {
            get { return GetProperty(ScientificMantissaProperty); }
            set { SetProperty(ScientificMantissaProperty, value); }
        }

        #endregion ScientificMantissa

        #region IsFilterReadOnly

        /// <summary>
        /// 输入框不响应读写,读取地址只显示参照值
        /// </summary>
        public static readonly PropertyInfo<bool> IsFilterReadOnlyProperty
            = RegisterProperty<bool>(c => c.IsFilterReadOnly);

        public bool IsFilterReadOnly
        {
            get { return GetProperty(IsFilterReadOnlyProperty); }
            set { SetProperty(IsFilterReadOnlyProperty, value); }
        }

        #endregion IsFilterReadOnly

        #region 初始化

        /// <summary>
        /// Builds a new element for the given operation mode; the read address (and the write address,
        /// when the addresses differ) always starts fresh from the current project's device service,
        /// and any address in dto is ignored.
        /// </summary>
        public NumericCharNormalData(OperationAttrib opera,NumericCharNormalDto dto)
        {
            // Unlike the loading constructor, these assignments are not wrapped in
            // BypassPropertyChecks.
            this.OperationAttrib = opera;
            this.IsPassWord = dto.IsPassWord;
            this.PasswordDataType = dto.PasswordDataType.FromDto();
            this.IsReadAndWriteAddressDifferent = dto.IsReadAndWriteAddressDifferent;
            // Input modes get a Word address and every other mode gets BitPack; both paths read
            // HmiServices.ProjectService.CurrentProject, so a project must be open when this runs.
            if (opera == OperationAttrib.NumericInput || opera == OperationAttrib.CharInput)
            {
                ReadAddress = AddressData.CreateWord(HmiServices.ProjectService.CurrentProject.Services.DeviceService, DataType.Word);
            }
            else
            {
                ReadAddress = AddressData.CreateWord(HmiServices.ProjectService.CurrentProject.Services.DeviceService, DataType.BitPack);
            }
            // Example: opera NumericInput with the flag set gives a Word read address and then a
            // Word write address; with the flag clear, WriteAddress stays null.
            if (this.IsReadAndWriteAddressDifferent)
            {
                // A separate write address gets the read address's data type.
                WriteAddress = AddressData.CreateWord(HmiServices.ProjectService.CurrentProject.Services.DeviceService, ReadAddress.DataType.Value);
            }
            // DataType must be set before the operator default below, which is built from
            // this.DataType; if it were moved later, the default would be made from the property's
            // unset value.
            this.DataType = dto.DataType.FromDto();
            IntegerValue = dto.IntegerValue;
            DecimalValue = dto.DecimalValue;
            IsShowPlus = dto.IsShowPlus;
            IsLeadZero = dto.IsLeadZero;
            // Missing limit data is filled in on the caller's dto itself, so that dto comes back
            // with a NumericLimit and both bounds set; only default variables are used here,
            // unlike the 0 to 9999 defaults of the loading constructor.
            if (dto.NumericLimit == null)
            {
                dto.NumericLimit = new NumericLimitDto();
                dto.NumericLimit.MinLimit = VariableDto.Default();
                dto.NumericLimit.MaxLimit = VariableDto.Default();
            }
            // A limit block that exists but lacks one bound gets just that bound defaulted.
            if (dto.NumericLimit.MinLimit == null)
            {
                dto.NumericLimit.MinLimit = VariableDto.Default();
            }
            if (dto.NumericLimit.MaxLimit == null)
            {
                dto.NumericLimit.MaxLimit = VariableDto.Default();
            }
            this.NumericLimit = new NumericLimitData(dto.NumericLimit);
            IsShowZero = dto.IsShowZero;
            UseNumericalOperator = dto.UseNumericalOperator;
            // Like the limits, a missing operator block is written into the caller's dto before
            // the child object is made from it.
            if (dto.NumericOperator == null)
            {
                dto.NumericOperator = new NumericOperatorDto();
                dto.NumericOperator.NumericOperator = NumericOperatorSettingDto.Default(this.DataType.ToDto());
            }
            this.NumericOperator = new NumericOperatorData(dto.NumericOperator); 
            IsScientificNotation = dto.IsScientificNotation;
            ScientificMantissa = dto.ScientificMantissa;
            IsFilterReadOnly = dto.IsFilterReadOnly;
        }

        /// <summary>
        /// Restores an element from saved data: every field, both addresses included, comes from
        /// the dto, unlike the constructor above, which creates fresh addresses.
        /// </summary>
        public NumericCharNormalData(NumericCharNormalDto dto)
        {
            // BypassPropertyChecks makes the assignments below skip CSLA's authorization and rule
            // checks while saved values are loaded; leaving the using block turns the checks back
            // on.
            using (this.BypassPropertyChecks)
            {
                this.OperationAttrib = dto.OperationAttrib.FromDto();
                this.IsPassWord = dto.IsPassWord;
                this.PasswordDataType = dto.PasswordDataType.FromDto();
                this.IsReadAndWriteAddressDifferent = dto.IsReadAndWriteAddressDifferent;
                // Unlike the other constructor, the saved read address is used as it is rather
                // than chosen by operation mode.
                this.ReadAddress = new AddressData(dto.ReadAddress);
                // The saved write address is read only when the saved flag is set, matching
                // SaveTo, which writes it only under the same flag.
                if (dto.IsReadAndWriteAddressDifferent)
                {
                    this.WriteAddress = new AddressData(dto.WriteAddress);
                }
                this.DataType = dto.DataType.FromDto();
                IntegerValue = dto.IntegerValue;
                DecimalValue = dto.DecimalValue;
                IsShowPlus = dto.IsShowPlus;
                IsLeadZero = dto.IsLeadZero;
                // Saved data without limits gets limits switched on with constants 0 and 9999,
                // written into the dto; the blocks below still fill in a bound that is missing on
                // its own.
                if (dto.NumericLimit == null)
                {
                    dto.NumericLimit = new NumericLimitDto();
                    dto.NumericLimit.UseLimit = true;
                    dto.NumericLimit.MinLimit = VariableDto.Default();
                    dto.NumericLimit.MinLimit.Constant = 0;
                    dto.NumericLimit.MaxLimit = VariableDto.Default();
                    dto.NumericLimit.MaxLimit.Constant = 9999;
                }
                if (dto.NumericLimit.MinLimit == null)
                {
                    dto.NumericLimit.MinLimit = VariableDto.Default();
                }
                if (dto.NumericLimit.MaxLimit == null)
                {
                    dto.NumericLimit.MaxLimit = VariableDto.Default();
                }
                this.NumericLimit = new NumericLimitData(dto.NumericLimit);
                IsShowZero = dto.IsShowZero;
                UseNumericalOperator = dto.UseNumericalOperator;
                // The default operator depends on DataType, which was already restored from the
                // dto above.
                if (dto.NumericOperator == null)
                {
                    dto.NumericOperator = new NumericOperatorDto();
                    dto.NumericOperator.NumericOperator = NumericOperatorSettingDto.Default(this.DataType.ToDto());
                }
                this.NumericOperator = new NumericOperatorData(dto.NumericOperator);
                IsScientificNotation = dto.IsScientificNotation;
                ScientificMantissa = dto.ScientificMantissa;
                IsFilterReadOnly = dto.IsFilterReadOnly;
            }
        }

        /// <summary>
        /// Builds a new dto from the current property values, field for field mirroring what the
        /// loading constructor reads.
        /// </summary>
        public NumericCharNormalDto SaveTo()
        {
            var result = new NumericCharNormalDto()
            {
                OperationAttrib = this.OperationAttrib.ToDto(),
                IsPassWord = this.IsPassWord,
                PasswordDataType = this.PasswordDataType.ToDto(),
                IsReadAndWriteAddressDifferent = this.IsReadAndWriteAddressDifferent,
                ReadAddress = ReadAddress.SaveTo()
            };
            // WriteAddress is saved only under the flag; when the flag is false the dto's
            // WriteAddress is left unset, even if a WriteAddress object still exists.
            if (IsReadAndWriteAddressDifferent)
            {
                result.WriteAddress = WriteAddress.SaveTo();
            }
            result.DataType = this.DataType.ToDto();
            result.IntegerValue = IntegerValue;
            result.DecimalValue = DecimalValue;
            result.IsShowPlus = IsShowPlus;
            result.IsLeadZero = IsLeadZero;
            // Both constructors always set NumericLimit and NumericOperator, and these calls rely
            // on that.
            result.NumericLimit = NumericLimit.SaveTo();
            result.IsShowZero = IsShowZero;
            result.UseNumericalOperator = UseNumericalOperator;
            result.NumericOperator = NumericOperator.SaveTo();
            result.IsScientificNotation = IsScientificNotation;
            result.ScientificMantissa = ScientificMantissa;
            result.IsFilterReadOnly = IsFilterReadOnly;
            return result;
        }

        #endregion 初始化
        /// <summary>
        /// Declares both address properties as NewAddress references for the base class's reference
        /// handling.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(ReadAddressProperty, ReferenceTypes.NewAddress));
            // WriteAddress is registered whatever IsReadAndWriteAddressDifferent is, so the
            // relation exists even while the property holds null.
            referenceRelations.Add(new ReferenceRelationInfo(WriteAddressProperty, ReferenceTypes.NewAddress));
        }
    }
}
