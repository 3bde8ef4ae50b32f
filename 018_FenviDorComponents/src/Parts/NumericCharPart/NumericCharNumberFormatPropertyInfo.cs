/*
 * Holds the number-format settings of a numeric character part as a CSLA child business object. It
 * covers display digits, value limits, limit colours and flashing, and an optional computation
 * (ratio, displacement, logic or macros), with seven AddressInfo children for values taken from
 * addresses. Properties are registered statically and stored through GetProperty and SetProperty.
 * AddBusinessRules wires Dependency rules so that flipping a switch or value type re-runs the
 * Lambda checks it gates. Objects come from CreateAsChild (defaults in Child_Create) or
 * FetchAsChild (from a DTO) and are written back with Save. After create, fetch or
 * deserialization, Init subscribes to the address children so that edits inside them re-run the
 * rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 数值字符的数据格式
    /// </summary>
    [Serializable]
    public class NumericCharNumberFormatPropertyInfo : XmlModelBase<NumericCharNumberFormatPropertyInfo>, INumericCharNumberFormatPropertyModel
    {
        /// <summary>
        /// 是否可以进行校检
        /// </summary>
        /// <remarks>
        /// 如果处理后的值是合法的，则允许对其进行校验。比如当显示格式为时间或日期时，无法进行校验。
        /// </remarks>
        public static readonly PropertyInfo<bool> IsEnabledProperty = RegisterProperty<bool>(c => c.IsEnabled);

        /// <summary>
        /// 数据格式
        /// </summary>
        /// <example>
        /// 00000，-99999...
        /// </example>
        public static readonly PropertyInfo<NumericCharDataType> DataTypeProperty = RegisterProperty<NumericCharDataType>(c => c.DataType);

        /// <summary>
        /// 字符 整数位
        /// </summary>
        public static readonly PropertyInfo<byte> IntegerValueProperty = RegisterProperty<byte>(c => c.IntegerValue);

        /// <summary>
        /// 字符 小数位
        /// </summary>
        public static readonly PropertyInfo<byte> DecimalValueProperty = RegisterProperty<byte>(c => c.DecimalValue);

        /// <summary>
        /// 是否显示正号
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowPlusProperty = RegisterProperty<bool>(c => c.IsShowPlus);

        /// <summary>
        /// 是否显示前导0
        /// </summary>
        /// <example>
        /// 0200
        /// </example>
        public static readonly PropertyInfo<bool> IsShowBeforeZeroProperty = RegisterProperty<bool>(c => c.IsShowBeforeZero);

        /// <summary>
        /// 是否数值限制
        /// </summary>
        public static readonly PropertyInfo<bool> IsNumericalLimitProperty = RegisterProperty<bool>(c => c.IsNumericalLimit);

        /// <summary>
        /// 数值下限类型
        /// </summary>
        /// <example>
        /// 常数，通过地址来
        /// </example>
        public static readonly PropertyInfo<NumericCharValueType> MinValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.MinValueType);

        /// <summary>
        /// 数值上限类型
        /// </summary>
        public static readonly PropertyInfo<NumericCharValueType> MaxValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.MaxValueType);

        /// <summary>
        /// 数值下限Constant
        /// </summary>
        public static readonly PropertyInfo<double> MinValueConstantProperty = RegisterProperty<double>(c => c.MinValueConstant);

        /// <summary>
        /// 数值上限常数
        /// </summary>
        public static readonly PropertyInfo<double> MaxValueConstantProperty = RegisterProperty<double>(c => c.MaxValueConstant);

        /// <summary>
        /// 数值下限地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> MinValueVariableProperty = RegisterProperty<AddressInfo>(
            c => c.MinValueVariable, RelationshipTypes.Child);

        /// <summary>
        /// 数值上限变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> MaxValueVariableProperty = RegisterProperty<AddressInfo>(c => c.MaxValueVariable, RelationshipTypes.Child);

        /// <summary>
        /// 是否超上限
        /// </summary>
        public static readonly PropertyInfo<bool> IsExceedUpperLimitProperty = RegisterProperty<bool>(c => c.IsExceedUpperLimit);

        /// <summary>
        /// 下下限
        /// </summary>
        public static readonly PropertyInfo<bool> IsLowerLowerLimitProperty = RegisterProperty<bool>(c => c.IsLowerLowerLimit);

        /// <summary>
        /// 是否下限时闪烁
        /// </summary>
        public static readonly PropertyInfo<bool> IsTwinkleWhenLowerLimitProperty = RegisterProperty<bool>(c => c.IsTwinkleWhenLowerLimit);

        /// <summary>
        /// 是否上限时闪烁
        /// </summary>
        public static readonly PropertyInfo<bool> IsTwinkleWhenUpperLimitProperty = RegisterProperty<bool>(c => c.IsTwinkleWhenUpperLimit);

        /// <summary>
        /// 上限色
        /// </summary>
        public static readonly PropertyInfo<string> UpperLimitColorProperty = RegisterProperty<string>(c => c.UpperLimitColor);

        /// <summary>
        /// 下限色
        /// </summary>
        public static readonly PropertyInfo<string> LowerLimitColorProperty = RegisterProperty<string>(c => c.LowerLimitColor);

        /// <summary>
        /// 是否进行数值运算
        /// </summary>
        public static readonly PropertyInfo<bool> IsNumericalComputationProperty = RegisterProperty<bool>(c => c.IsNumericalComputation);

        /// <summary>
        /// 数值运算类型
        /// </summary>
        public static readonly PropertyInfo<NumericalComputationType> ComputationTypeProperty = RegisterProperty<NumericalComputationType>(c => c.ComputationType);

        /// <summary>
        /// 比例下限类型
        /// </summary>
        public static readonly PropertyInfo<NumericCharValueType> ProportionMinValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.ProportionMinValueType);

        /// <summary>
        /// 比例上限类型
        /// </summary>
        public static readonly PropertyInfo<NumericCharValueType> ProportionMaxValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.ProportionMaxValueType);

        /// <summary>
        /// 比例下限的常数
        /// </summary>
        public static readonly PropertyInfo<double> ProportionMinValueConstantProperty = RegisterProperty<double>(c => c.ProportionMinValueConstant);

        /// <summary>
        /// 比例上限常数
        /// </summary>
        public static readonly PropertyInfo<double> ProportionMaxValueConstantProperty = RegisterProperty<double>(c => c.ProportionMaxValueConstant);

        /// <summary>
        /// 比例下限变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ProportionMinValueVariableProperty =
            RegisterProperty<AddressInfo>(c => c.ProportionMinValueVariable, RelationshipTypes.Child);

        /// <summary>
        /// 比例上限变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ProportionMaxValueVariableProperty =
            RegisterProperty<AddressInfo>(c => c.ProportionMaxValueVariable, RelationshipTypes.Child);

        /// <summary>
        /// 乘法类型
        /// </summary>
        public static readonly PropertyInfo<NumericCharValueType> ZoomValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.ZoomValueType);

        /// <summary>
        /// 数值偏移类型
        /// </summary>
        public static readonly PropertyInfo<NumericCharValueType> OffsetValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.OffsetValueType);

        /// <summary>
        /// 乘法常数
        /// </summary>
        public static readonly PropertyInfo<double> ZoomValueConstantProperty = RegisterProperty<double>(c => c.ZoomValueConstant);

        /// <summary>
        /// 偏移常数
        /// </summary>
        public static readonly PropertyInfo<double> OffsetValueConstantProperty = RegisterProperty<double>(c => c.OffsetValueConstant);

        /// <summary>
        /// 乘法变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ZoomValueVariableProperty = RegisterProperty<AddressInfo>(c => c.ZoomValueVariable, RelationshipTypes.Child);

        /// <summary>
        /// 偏移变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> OffsetValueVariableProperty = RegisterProperty<AddressInfo>(c => c.OffsetValueVariable, RelationshipTypes.Child);

        /// <summary>
        /// 数值逻辑模式
        /// </summary>
        public static readonly PropertyInfo<NumericalLogicType> LogicTypeProperty = RegisterProperty<NumericalLogicType>(c => c.LogicType);

        /// <summary>
        /// 逻辑数据类型
        /// </summary>
        public static readonly PropertyInfo<NumericCharValueType> LogicValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.LogicValueType);

        /// <summary>
        /// 逻辑常数
        /// </summary>
        public static readonly PropertyInfo<double> LogicValueConstantProperty = RegisterProperty<double>(c => c.LogicValueConstant);

        /// <summary>
        /// 逻辑变量
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> LogicValueVariableProperty = RegisterProperty<AddressInfo>(c => c.LogicValueVariable, RelationshipTypes.Child);

        /// <summary>
        /// 偏移量类型
        /// </summary>
        public static readonly PropertyInfo<OffSetType> OffSetValueTypeProperty = RegisterProperty<OffSetType>(c => c.OffSetValueType);

        /// <summary>
        /// 偏移值
        /// </summary>
        public static readonly PropertyInfo<byte> OffSetValueProperty = RegisterProperty<byte>(c => c.OffSetValue);

        /// <summary>
        /// 是否为密码
        /// </summary>
        public static readonly PropertyInfo<bool> IsPasswordProperty = RegisterProperty<bool>(c => c.IsPassword);

        #region 属性

        /// <summary>
        /// All public properties in this region share one shape: GetProperty reads the field
        /// registered above and SetProperty stores it. Outside a BypassPropertyChecks block, each
        /// set raises change notification and runs the rules for that property plus those of every
        /// property listed as its dependent in AddBusinessRules. IsEnabled is copied in Child_Fetch
        /// and Save, and this class attaches no rule to it.
        /// </summary>
        public bool IsEnabled
        {
            get { return GetProperty(IsEnabledProperty); }
            set { SetProperty(IsEnabledProperty, value); }
        }

        /// <summary>
        /// Stored as the enum and converted with ToDto and FromDto when saved or fetched;
        /// Child_Create starts it at Int16, and no rule in this class inspects it.
        /// </summary>
        public NumericCharDataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        /// <summary>
        /// A byte, so 0 to 255 can be stored; Child_Create sets 4, and no rule here bounds it or
        /// relates it to DecimalValue, which Child_Create leaves at 0.
        /// </summary>
        public byte IntegerValue
        {
            get { return GetProperty(IntegerValueProperty); }
            set { SetProperty(IntegerValueProperty, value); }
        }

        public byte DecimalValue
        {
            get { return GetProperty(DecimalValueProperty); }
            set { SetProperty(DecimalValueProperty, value); }
        }

        /// <summary>
        /// IsShowPlus and IsShowBeforeZero are display flags that this class only stores and
        /// round-trips through the DTO.
        /// </summary>
        public bool IsShowPlus
        {
            get { return GetProperty(IsShowPlusProperty); }
            set { SetProperty(IsShowPlusProperty, value); }
        }

        public bool IsShowBeforeZero
        {
            get { return GetProperty(IsShowBeforeZeroProperty); }
            set { SetProperty(IsShowBeforeZeroProperty, value); }
        }

        /// <summary>
        /// Switch for the value limits. While it is false, the four limit rules (both constants and
        /// both addresses) return without errors, and IsPropertyEffective reports both limit
        /// addresses as not effective. Child_Create turns it on, and Dependency rules re-run those
        /// checks whenever it flips, so stale errors clear.
        /// </summary>
        public bool IsNumericalLimit
        {
            get { return GetProperty(IsNumericalLimitProperty); }
            set { SetProperty(IsNumericalLimitProperty, value); }
        }

        /// <summary>
        /// Chooses which lower-limit source is checked: Constant validates MinValueConstant against
        /// the maximum, while Variable requires MinValueVariable to carry an abbreviation. The
        /// constant comparison needs both MinValueType and MaxValueType to be Constant, so a mixed
        /// pair is never compared.
        /// </summary>
        public NumericCharValueType MinValueType
        {
            get { return GetProperty(MinValueTypeProperty); }
            set { SetProperty(MinValueTypeProperty, value); }
        }

        public NumericCharValueType MaxValueType
        {
            get { return GetProperty(MaxValueTypeProperty); }
            set { SetProperty(MaxValueTypeProperty, value); }
        }

        /// <summary>
        /// Child_Create never sets it, so it starts at 0 against a MaxValueConstant of 9999, and
        /// the default pair passes the min-below-max check.
        /// </summary>
        public double MinValueConstant
        {
            get { return GetProperty(MinValueConstantProperty); }
            set { SetProperty(MinValueConstantProperty, value); }
        }

        public double MaxValueConstant
        {
            get { return GetProperty(MaxValueConstantProperty); }
            set { SetProperty(MaxValueConstantProperty, value); }
        }

        /// <summary>
        /// The setter is private, so only Child_Create and Child_Fetch swap in a new AddressInfo.
        /// Callers edit the returned child in place. Init's PropertyChanged subscription is what
        /// makes those edits re-run this object's rules, because the rule reads the child's
        /// Abbreviation rather than this property's value.
        /// </summary>
        public AddressInfo MinValueVariable
        {
            get { return GetProperty(MinValueVariableProperty); }
            private set { SetProperty(MinValueVariableProperty, value); }
        }

        public AddressInfo MaxValueVariable
        {
            get { return GetProperty(MaxValueVariableProperty); }
            private set { SetProperty(MaxValueVariableProperty, value); }
        }

        /// <summary>
        /// IsExceedUpperLimit, IsLowerLowerLimit and the two flash flags below are stored and
        /// round-tripped through the DTO; no rule or effectiveness check in this class reads them.
        /// </summary>
        public bool IsExceedUpperLimit
        {
            get { return GetProperty(IsExceedUpperLimitProperty); }
            set { SetProperty(IsExceedUpperLimitProperty, value); }
        }

        public bool IsLowerLowerLimit
        {
            get { return GetProperty(IsLowerLowerLimitProperty); }
            set { SetProperty(IsLowerLowerLimitProperty, value); }
        }

        public bool IsTwinkleWhenLowerLimit
        {
            get { return GetProperty(IsTwinkleWhenLowerLimitProperty); }
            set { SetProperty(IsTwinkleWhenLowerLimitProperty, value); }
        }

        public bool IsTwinkleWhenUpperLimit
        {
            get { return GetProperty(IsTwinkleWhenUpperLimitProperty); }
            set { SetProperty(IsTwinkleWhenUpperLimitProperty, value); }
        }

        /// <summary>
        /// Colour held as plain text; Child_Create sets Red here and Blue for LowerLimitColor, and
        /// this class does not validate the string.
        /// </summary>
        public string UpperLimitColor
        {
            get { return GetProperty(UpperLimitColorProperty); }
            set { SetProperty(UpperLimitColorProperty, value); }
        }

        public string LowerLimitColor
        {
            get { return GetProperty(LowerLimitColorProperty); }
            set { SetProperty(LowerLimitColorProperty, value); }
        }

        /// <summary>
        /// Switch for the computation group. With it on, ComputationType picks which values are
        /// checked: RatioTransformation checks the proportion bounds, Displacement the zoom and
        /// offset addresses, LogicOperation the logic address, and SubMacro the two macros. With it
        /// off, each of those rules returns without error.
        /// </summary>
        public bool IsNumericalComputation
        {
            get { return GetProperty(IsNumericalComputationProperty); }
            set { SetProperty(IsNumericalComputationProperty, value); }
        }

        public NumericalComputationType ComputationType
        {
            get { return GetProperty(ComputationTypeProperty); }
            set { SetProperty(ComputationTypeProperty, value); }
        }

        /// <summary>
        /// Constant or Variable source for the ratio's lower bound. The constant comparison only
        /// runs when this and ProportionMaxValueType are both Constant, while Variable demands a
        /// non-empty ProportionMinValueVariable abbreviation.
        /// </summary>
        public NumericCharValueType ProportionMinValueType
        {
            get { return GetProperty(ProportionMinValueTypeProperty); }
            set { SetProperty(ProportionMinValueTypeProperty, value); }
        }

        public NumericCharValueType ProportionMaxValueType
        {
            get { return GetProperty(ProportionMaxValueTypeProperty); }
            set { SetProperty(ProportionMaxValueTypeProperty, value); }
        }

        /// <summary>
        /// Starts at 0 against a ProportionMaxValueConstant of 100 from Child_Create, so the
        /// default ratio range 0 to 100 satisfies the strict lower-below-upper rule.
        /// </summary>
        public double ProportionMinValueConstant
        {
            get { return GetProperty(ProportionMinValueConstantProperty); }
            set { SetProperty(ProportionMinValueConstantProperty, value); }
        }

        public double ProportionMaxValueConstant
        {
            get { return GetProperty(ProportionMaxValueConstantProperty); }
            set { SetProperty(ProportionMaxValueConstantProperty, value); }
        }

        /// <summary>
        /// Like the other address properties, it is replaced only through the private setter during
        /// create or fetch. It is exposed to interface consumers as IWritableAddress further down.
        /// </summary>
        public AddressInfo ProportionMinValueVariable
        {
            get { return GetProperty(ProportionMinValueVariableProperty); }
            private set { SetProperty(ProportionMinValueVariableProperty, value); }
        }

        public AddressInfo ProportionMaxValueVariable
        {
            get { return GetProperty(ProportionMaxValueVariableProperty); }
            private set { SetProperty(ProportionMaxValueVariableProperty, value); }
        }

        /// <summary>
        /// Chooses constant or address for the multiplier of the Displacement computation; only the
        /// Variable case is checked, by requiring ZoomValueVariable to have an abbreviation.
        /// </summary>
        public NumericCharValueType ZoomValueType
        {
            get { return GetProperty(ZoomValueTypeProperty); }
            set { SetProperty(ZoomValueTypeProperty, value); }
        }

        /// <summary>
        /// Constant or Variable source for the Displacement offset; under Variable,
        /// OffsetValueVariable must carry an abbreviation.
        /// </summary>
        public NumericCharValueType OffsetValueType
        {
            get { return GetProperty(OffsetValueTypeProperty); }
            set { SetProperty(OffsetValueTypeProperty, value); }
        }

        /// <summary>
        /// Defaults to 1 in Child_Create while OffsetValueConstant stays 0; no rule in this class
        /// checks either constant, so zero or negative values are accepted.
        /// </summary>
        public double ZoomValueConstant
        {
            get { return GetProperty(ZoomValueConstantProperty); }
            set { SetProperty(ZoomValueConstantProperty, value); }
        }

        public double OffsetValueConstant
        {
            get { return GetProperty(OffsetValueConstantProperty); }
            set { SetProperty(OffsetValueConstantProperty, value); }
        }

        public AddressInfo ZoomValueVariable
        {
            get { return GetProperty(ZoomValueVariableProperty); }
            private set { SetProperty(ZoomValueVariableProperty, value); }
        }

        public AddressInfo OffsetValueVariable
        {
            get { return GetProperty(OffsetValueVariableProperty); }
            private set { SetProperty(OffsetValueVariableProperty, value); }
        }

        /// <summary>
        /// LogicType is only stored and round-tripped; the logic rule looks at LogicValueType and
        /// LogicValueVariable, not at this mode.
        /// </summary>
        public NumericalLogicType LogicType
        {
            get { return GetProperty(LogicTypeProperty); }
            set { SetProperty(LogicTypeProperty, value); }
        }

        /// <summary>
        /// Only its Variable value triggers a check: under LogicOperation it requires
        /// LogicValueVariable to carry an abbreviation.
        /// </summary>
        public NumericCharValueType LogicValueType
        {
            get { return GetProperty(LogicValueTypeProperty); }
            set { SetProperty(LogicValueTypeProperty, value); }
        }

        /// <summary>
        /// No rule checks LogicValueConstant; only the Variable case of LogicValueType is
        /// validated.
        /// </summary>
        public double LogicValueConstant
        {
            get { return GetProperty(LogicValueConstantProperty); }
            set { SetProperty(LogicValueConstantProperty, value); }
        }

        public AddressInfo LogicValueVariable
        {
            get { return GetProperty(LogicValueVariableProperty); }
            private set { SetProperty(LogicValueVariableProperty, value); }
        }

        /// <summary>
        /// OffSetValueType and OffSetValue (capital S) are separate from OffsetValueType and
        /// OffsetValueConstant above. They are saved and fetched but take part in no rule,
        /// dependency or effectiveness check here.
        /// </summary>
        public OffSetType OffSetValueType
        {
            get { return GetProperty(OffSetValueTypeProperty); }
            set { SetProperty(OffSetValueTypeProperty, value); }
        }

        public byte OffSetValue
        {
            get { return GetProperty(OffSetValueProperty); }
            set { SetProperty(OffSetValueProperty, value); }
        }

        /// <summary>
        /// Overrides every other switch. Each Lambda rule added in this class returns without error
        /// while it is true, and IsPropertyEffective reports all seven addresses as not effective.
        /// The first Dependency in AddBusinessRules re-runs the constant, address and macro rules
        /// whenever it changes.
        /// </summary>
        public bool IsPassword
        {
            get { return GetProperty(IsPasswordProperty); }
            set { SetProperty(IsPasswordProperty, value); }
        }

        #endregion

        /// <summary>
        /// 比例下限变量
        /// </summary>
        IWritableAddress INumericCharNumberFormatPropertyModel.ProportionMinValueVariable
        {
            // These explicit interface members hand the same AddressInfo instances to code that
            // sees only INumericCharNumberFormatPropertyModel, typed as IWritableAddress. They
            // have no setters, so swapping a child stays inside this class.
            get { return ProportionMinValueVariable; }
        }

        /// <summary>
        /// 比列上限变量
        /// </summary>
        IWritableAddress INumericCharNumberFormatPropertyModel.ProportionMaxValueVariable
        {
            get { return ProportionMaxValueVariable; }
        }

        /// <summary>
        /// 数值偏移变量
        /// </summary>
        IWritableAddress INumericCharNumberFormatPropertyModel.ZoomValueVariable
        {
            get { return ZoomValueVariable; }
        }

        /// <summary>
        /// 偏移地址
        /// </summary>
        IWritableAddress INumericCharNumberFormatPropertyModel.OffsetValueVariable
        {
            get { return OffsetValueVariable; }
        }

        /// <summary>
        /// 逻辑数值
        /// </summary>
        IWritableAddress INumericCharNumberFormatPropertyModel.LogicValueVariable
        {
            get { return LogicValueVariable; }
        }

        /// <summary>
        /// 最大值变量
        /// </summary>
        IWritableAddress INumericCharNumberFormatPropertyModel.MaxValueVariable
        {
            get { return MaxValueVariable; }
        }

        /// <summary>
        /// 最小值变量
        /// </summary>
        IWritableAddress INumericCharNumberFormatPropertyModel.MinValueVariable
        {
            get { return MinValueVariable; }
        }

        /// <summary>
        /// Registered beside its property rather than with the other fields. Guid.Empty stands for
        /// no macro, and the macro rule skips an empty id instead of looking it up.
        /// </summary>
        public static readonly PropertyInfo<Guid> InputMacroProperty = RegisterProperty<Guid>(a => a.InputMacro);
        /// <summary>
        /// 显示的数列(显示运算)
        /// </summary>
        public Guid InputMacro
        {
            get { return GetProperty(InputMacroProperty); }
            set { SetProperty(InputMacroProperty, value); }
        }
        /// <summary>
        /// The output macro id; unlike the input macro, its rule does not require a NumericCharInfo
        /// parent or a numeric-input operation attribute.
        /// </summary>
        public static readonly PropertyInfo<Guid> OutputMacroProperty = RegisterProperty<Guid>(a => a.OutputMacro);
        /// <summary>
        /// 当运算结果合法时，输出的数值(显示运算)
        /// </summary>
        public Guid OutputMacro
        {
            get { return GetProperty(OutputMacroProperty); }
            set { SetProperty(OutputMacroProperty, value); }
        }
        /// <summary>
        /// Factory method.  Creates a new <see cref="NumericCharNumberFormatPropertyInfo"/> object.
        /// </summary>
        /// <returns>A reference to the newly created object.</returns>
        public static NumericCharNumberFormatPropertyInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the instance as a child and invokes Child_Create. The
            // returned object therefore already has its defaults, all seven address children and
            // the change handlers attached.
            return DataPortal.CreateChild<NumericCharNumberFormatPropertyInfo>();
        }

        #region 事件

        /// <summary>
        /// Subscribed by Init to each address child. A change inside a child does not pass through
        /// this object's SetProperty, so without this handler the address-required rules would keep
        /// their old result until something else re-ran them.
        /// </summary>
        private void AddressInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-runs every rule, not just the one for the changed child, since the handler does
            // not map the sender back to its property.
            BusinessRules.CheckRules();
            // Raises a change notification without a property name so bound views refresh all
            // values, including the broken-rule state just recomputed.
            OnUnknownPropertyChanged();
        }

        #endregion

        #region 数据访问

        /// <summary>
        /// 创建默认数据
        /// </summary>
        protected override void Child_Create()
        {
            // Defaults are written with property checks bypassed, so no rule runs and no change
            // notification is raised for each assignment; the rules see the finished set once the
            // block ends.
            using (BypassPropertyChecks)
            {
                IsNumericalLimit = true;
                DataType = NumericCharDataType.Int16;
                MaxValueConstant = 9999d;
                // The lower and upper limit addresses get DataTypeIsEnabled false, while
                // EnableAddressDataTypeProperty below turns it on for four other children.
                // LogicValueVariable is touched by neither and keeps AddressInfo's own default.
                MinValueVariable = AddressInfo.CreateAsChild();
                MinValueVariable.DataTypeIsEnabled = false;
                MaxValueVariable = AddressInfo.CreateAsChild();
                MaxValueVariable.DataTypeIsEnabled = false;
                UpperLimitColor = "Red";
                LowerLimitColor = "Blue";
                // The ratio range defaults to 0 through 100 because ProportionMinValueConstant is
                // left at its zero default.
                ProportionMaxValueConstant = 100;
                ProportionMinValueVariable = AddressInfo.CreateAsChild();
                ProportionMaxValueVariable = AddressInfo.CreateAsChild();
                // ZoomValueConstant starts at 1 while OffsetValueConstant and LogicValueConstant
                // keep 0.
                ZoomValueConstant = 1;
                ZoomValueVariable = AddressInfo.CreateAsChild();
                OffsetValueVariable = AddressInfo.CreateAsChild();
                LogicValueVariable = AddressInfo.CreateAsChild();
                // Guid.Empty for both macros means nothing is referenced, which the macro rules
                // accept.
                InputMacro = Guid.Empty;
                OutputMacro = Guid.Empty;
                // IntegerValue 4 is the only digit setting given a default; DecimalValue,
                // IsShowPlus and IsShowBeforeZero keep their zero or false defaults.
                IntegerValue = 4;

                // Init must follow the seven AddressInfo.CreateAsChild calls above, because it
                // subscribes to each child and would fail on one still unset.
                Init();
                EnableAddressDataTypeProperty();
            }
            // Called after the bypass block so that, in CSLA's BusinessBase, the rule check it
            // performs runs against the completed defaults. With MinValueConstant 0 and
            // MaxValueConstant 9999, the limit rule passes.
            base.Child_Create();
        }
        //启用地址的数据类型
        private void EnableAddressDataTypeProperty()
        {
            // Sets DataTypeIsEnabled on the two proportion addresses and on the zoom and offset
            // addresses only. Child_Fetch calls it after loading, so these four end up enabled
            // whatever flag the fetched DTOs carried.
            ProportionMinValueVariable.DataTypeIsEnabled = true;
            ProportionMaxValueVariable.DataTypeIsEnabled = true;
            ZoomValueVariable.DataTypeIsEnabled = true;
            OffsetValueVariable.DataTypeIsEnabled = true;
        }

        /// <summary>
        /// Invoked when the object has been fetched
        /// </summary>
        protected override void OnFetched()
        {
            // Runs the base fetch handling first; Init then attaches the change handlers to the
            // address children that Child_Fetch has just assigned.
            base.OnFetched();
            Init();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            // Event subscriptions on the children are not carried through CSLA serialization, so
            // after deserialization Init attaches them again. Without this, edits inside an
            // address would stop re-running this object's rules.
            base.OnDeserialized(context);
            Init();
        }

        private void Init()
        {
            // Uses +=, so each call adds one more subscription per child; the create, fetch and
            // deserialize paths each call it once for their own set of child instances. All seven
            // children must be non-null here.
            MinValueVariable.PropertyChanged += AddressInfo_PropertyChanged;
            MaxValueVariable.PropertyChanged += AddressInfo_PropertyChanged;
            ProportionMinValueVariable.PropertyChanged += AddressInfo_PropertyChanged;
            ProportionMaxValueVariable.PropertyChanged += AddressInfo_PropertyChanged;
            ZoomValueVariable.PropertyChanged += AddressInfo_PropertyChanged;
            OffsetValueVariable.PropertyChanged += AddressInfo_PropertyChanged;
            LogicValueVariable.PropertyChanged += AddressInfo_PropertyChanged;
        }

        #endregion

        /// <summary>
        /// 验证规则
        /// </summary>
        public void CheckRules()
        {
            // Re-runs every rule registered in AddBusinessRules plus those of the base class,
            // regardless of which property changed. The macro rules, for example, consult the
            // project's macro service and are otherwise only re-run through their dependencies.
            BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
            // In CSLA, PropertyHasChanged runs the rules for the given property and its
            // dependents, marks the object dirty and raises change notification. This re-validates
            // one property without changing its value.
            PropertyHasChanged(property);
        }

        protected override void AddBusinessRules()
        {
            // Base rules are added first. Each Dependency below tells CSLA that when the first
            // property's rules run, the rules of the listed properties run too; the Lambda rules
            // added by the helper methods hold the actual checks. The first one ties IsPassword to
            // every constant, address and macro that a password-gated rule reads.
            base.AddBusinessRules();
            //密码开关
            BusinessRules.AddRule(new Dependency(IsPasswordProperty,
                                                 MinValueConstantProperty, MinValueVariableProperty,
                                                 MaxValueConstantProperty, MaxValueVariableProperty,
                                                 ProportionMinValueConstantProperty, ProportionMinValueVariableProperty,
                                                 ProportionMaxValueConstantProperty, ProportionMaxValueVariableProperty,
                                                 ZoomValueConstantProperty, ZoomValueVariableProperty,
                                                 LogicValueConstantProperty, LogicValueVariableProperty,
                                                 InputMacroProperty, OutputMacroProperty));

            //下限制开关

            BusinessRules.AddRule(new Dependency(IsNumericalLimitProperty, MinValueTypeProperty, MinValueVariableProperty));
            // The lower-limit chain: turning IsNumericalLimit off re-runs the MinValueType and
            // MinValueVariable rules, and switching MinValueType re-runs MinValueVariable's rule.
            // An address-required error therefore vanishes as soon as its condition no longer
            // holds.
            BusinessRules.AddRule(new Dependency(MinValueTypeProperty, MinValueVariableProperty));
            AddMinValueVariableRule();
            //下限常数
            BusinessRules.AddRule(new Dependency(IsNumericalLimitProperty, MinValueTypeProperty, MinValueConstantProperty));
            BusinessRules.AddRule(new Dependency(MinValueTypeProperty, MinValueConstantProperty));
            // Ties the two constants together: changing MaxValueConstant re-runs the
            // MinValueConstant rule, and the mirrored line further down does the reverse. For min
            // 50 and max 20 both properties show the error, and both clear once max is raised
            // above 50.
            BusinessRules.AddRule(new Dependency(MaxValueConstantProperty, MinValueConstantProperty));
            // MinValueType also re-runs MaxValueConstant's rule, because that rule only compares
            // when both types are Constant. Switching the lower bound to Variable must clear an
            // error shown on the upper constant.
            BusinessRules.AddRule(new Dependency(MinValueTypeProperty, MaxValueConstantProperty));
            AddMinValueConstantRule();

            // Mirror of the lower-limit block for the upper limit: the address requirement, the
            // switches that re-run it, and the min-below-max comparison seen from
            // MaxValueConstant.
            BusinessRules.AddRule(new Dependency(IsNumericalLimitProperty, MaxValueTypeProperty, MaxValueVariableProperty));
            BusinessRules.AddRule(new Dependency(MaxValueTypeProperty, MaxValueVariableProperty));
            AddMaxValueVariableRule();
            BusinessRules.AddRule(new Dependency(IsNumericalLimitProperty, MaxValueTypeProperty, MaxValueConstantProperty));
            BusinessRules.AddRule(new Dependency(MaxValueTypeProperty, MaxValueConstantProperty));
            BusinessRules.AddRule(new Dependency(MinValueConstantProperty, MaxValueConstantProperty));
            // MaxValueType re-runs MinValueConstant for the same reason: the comparison on the
            // lower constant depends on both limit types.
            BusinessRules.AddRule(new Dependency(MaxValueTypeProperty, MinValueConstantProperty));
            AddMaxValueConstantRule();

            //比例
            BusinessRules.AddRule(new Dependency(IsNumericalComputationProperty, ComputationTypeProperty, ProportionMinValueTypeProperty, ProportionMinValueVariableProperty));
            // Ratio lower bound: IsNumericalComputation, ComputationType and
            // ProportionMinValueType each re-run the lower address and constant rules, and the two
            // constants re-run each other, following the same pattern as the limits.
            BusinessRules.AddRule(new Dependency(ComputationTypeProperty, ProportionMinValueTypeProperty, ProportionMinValueVariableProperty));
            BusinessRules.AddRule(new Dependency(ProportionMinValueTypeProperty, ProportionMinValueVariableProperty));
            AddProportionMinValueVariableRule();
            BusinessRules.AddRule(new Dependency(IsNumericalComputationProperty, ComputationTypeProperty, ProportionMinValueTypeProperty, ProportionMinValueConstantProperty));
            BusinessRules.AddRule(new Dependency(ComputationTypeProperty, ProportionMinValueTypeProperty, ProportionMinValueConstantProperty));
            BusinessRules.AddRule(new Dependency(ProportionMinValueTypeProperty, ProportionMinValueConstantProperty));
            BusinessRules.AddRule(new Dependency(ProportionMaxValueConstantProperty, ProportionMinValueConstantProperty));
            // ProportionMinValueType re-runs the upper constant's rule because the strict
            // comparison needs both ratio types to be Constant.
            BusinessRules.AddRule(new Dependency(ProportionMinValueTypeProperty, ProportionMaxValueConstantProperty));
            AddProportionMinValueConstantRule();

            // Ratio upper bound, wired the same way with the roles of the two ends swapped.
            BusinessRules.AddRule(new Dependency(IsNumericalComputationProperty, ComputationTypeProperty, ProportionMaxValueTypeProperty, ProportionMaxValueVariableProperty));
            BusinessRules.AddRule(new Dependency(ComputationTypeProperty, ProportionMaxValueTypeProperty, ProportionMaxValueVariableProperty));
            BusinessRules.AddRule(new Dependency(ProportionMaxValueTypeProperty, ProportionMaxValueVariableProperty));
            AddProportionMaxValueVariableRule();
            BusinessRules.AddRule(new Dependency(IsNumericalComputationProperty, ComputationTypeProperty, ProportionMaxValueTypeProperty, ProportionMaxValueConstantProperty));
            BusinessRules.AddRule(new Dependency(ComputationTypeProperty, ProportionMaxValueTypeProperty, ProportionMaxValueConstantProperty));
            BusinessRules.AddRule(new Dependency(ProportionMaxValueTypeProperty, ProportionMaxValueConstantProperty));
            BusinessRules.AddRule(new Dependency(ProportionMinValueConstantProperty, ProportionMaxValueConstantProperty));
            BusinessRules.AddRule(new Dependency(ProportionMaxValueTypeProperty, ProportionMinValueConstantProperty));
            AddProportionMaxValueConstantRule();

            //数值偏移
            BusinessRules.AddRule(new Dependency(IsNumericalComputationProperty, ComputationTypeProperty, ZoomValueTypeProperty, ZoomValueVariableProperty));
            // Displacement addresses: the switch, ComputationType and each value type re-run the
            // rule that requires the zoom or offset address. The zoom and offset constants have
            // neither a rule nor a dependency.
            BusinessRules.AddRule(new Dependency(ComputationTypeProperty, ZoomValueTypeProperty, ZoomValueVariableProperty));
            BusinessRules.AddRule(new Dependency(ZoomValueTypeProperty, ZoomValueVariableProperty));
            AddZoomValueVariableRule();
            BusinessRules.AddRule(new Dependency(IsNumericalComputationProperty, ComputationTypeProperty, OffsetValueTypeProperty, OffsetValueVariableProperty));
            BusinessRules.AddRule(new Dependency(ComputationTypeProperty, OffsetValueTypeProperty, OffsetValueVariableProperty));
            BusinessRules.AddRule(new Dependency(OffsetValueTypeProperty, OffsetValueVariableProperty));
            AddOffsetValueVariableRule();
            //数值逻辑
            BusinessRules.AddRule(new Dependency(IsNumericalComputationProperty, ComputationTypeProperty, LogicValueTypeProperty, LogicValueVariableProperty));
            // Logic address, using the same pattern; only the Variable case of LogicValueType is
            // validated, and LogicType takes no part.
            BusinessRules.AddRule(new Dependency(ComputationTypeProperty, LogicValueTypeProperty, LogicValueVariableProperty));
            BusinessRules.AddRule(new Dependency(LogicValueTypeProperty, LogicValueVariableProperty));
            AddLogicValueVariableRule();

            // The macro rules depend on ComputationType and IsNumericalComputation, and the
            // IsPassword Dependency at the top covers them too. No Dependency here reacts to
            // changes in the project's macros or in the owner's operation attribute; only an
            // explicit rule check or a change of these properties re-evaluates them.
            BusinessRules.AddRule(new Dependency(ComputationTypeProperty, InputMacroProperty));
            BusinessRules.AddRule(new Dependency(ComputationTypeProperty, OutputMacroProperty));
            BusinessRules.AddRule(new Dependency(IsNumericalComputationProperty, InputMacroProperty));
            BusinessRules.AddRule(new Dependency(IsNumericalComputationProperty, OutputMacroProperty));
            AddInputMacroRule();
            AddOutputMacroRule();
        }
        private void AddOutputMacroRule()
        {
            // Output macro rule. An error is added only when the object is referenced, computation
            // is on with SubMacro selected, password mode is off and a project context exists. The
            // id must also be non-empty, and the project's macro service must report no macro with
            // that id.
            var rule = new Lambda(OutputMacroProperty, t =>
                 {
                     var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                     // A target of another type ends the rule with an ArgumentNullException named
                     // info rather than a null dereference below.
                     if (numFormatInfo == null)
                         throw new ArgumentNullException("info");
                     // IsReferenced comes from the base class; while it is false, the macro is not
                     // checked at all.
                     if (!numFormatInfo.IsReferenced)
                         return;
                     // Any of three conditions ends the check without error: a computation type
                     // other than SubMacro, computation switched off, or password mode on.
                     if (numFormatInfo.ComputationType != NumericalComputationType.SubMacro ||
                         !numFormatInfo.IsNumericalComputation || numFormatInfo.IsPassword)
                         return;
                     // With no ProjectContext the lookup is skipped and no error results, and an
                     // empty id is also accepted. Example: SubMacro on, context present and an id
                     // the MacroService does not list produces the error below.
                     if ((numFormatInfo.ProjectContext != null) && (!numFormatInfo.OutputMacro.IsEmpty()) && !numFormatInfo.ProjectContext.Services.MacroService.Exists(numFormatInfo.OutputMacro))
                     {
                         // The message is a resource reference resolved by StringParser; the input
                         // macro rule uses the same key.
                         t.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
                         return;
                     }
                 });
            BusinessRules.AddRule(rule);
        }

        private void AddInputMacroRule()
        {
            // Input macro rule: the same checks as the output rule plus two more gates, a
            // NumericCharInfo parent and that parent's operation attribute being NumericInput.
            // With either absent, the input macro is not validated.
            var rule = new Lambda(InputMacroProperty, t =>
                 {
                     var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                     if (numFormatInfo == null)
                         throw new ArgumentNullException("info");
                     if (!numFormatInfo.IsReferenced)
                         return;
                     // A parent of another type, or no parent, returns quietly; the rule needs the
                     // owner's CommonProperty to read the operation attribute.
                     var owner = numFormatInfo.Parent as NumericCharInfo;
                     if (owner == null)
                         return;
                     // Beyond the three gates of the output rule, an owner whose
                     // CommonProperty.OPAttrib is not NumericInput also skips the check.
                     if (numFormatInfo.ComputationType != NumericalComputationType.SubMacro ||
                         !numFormatInfo.IsNumericalComputation || numFormatInfo.IsPassword || owner.CommonProperty.OPAttrib != OperationAttrib.NumericInput)
                         return;
                     if ((numFormatInfo.ProjectContext != null) && (!numFormatInfo.InputMacro.IsEmpty()) && !numFormatInfo.ProjectContext.Services.MacroService.Exists(numFormatInfo.InputMacro))
                     {
                         t.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
                         return;
                     }
                 });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 最小值变量地址不可为空
        /// </summary>
        private void AddMinValueVariableRule()
        {
            // Lower-limit address rule: only while password mode is off, limits are on and
            // MinValueType is Variable does an empty or null Abbreviation on the child produce the
            // address-required error from AddressChecker.
            var rule = new Lambda(MinValueVariableProperty,
                              t =>
                              {
                                  var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                                  if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalLimit && numFormatInfo.MinValueType == NumericCharValueType.Variable)
                                  {
                                      // Only the child's Abbreviation is read; a null or empty
                                      // string fails the rule.
                                      if (string.IsNullOrEmpty(numFormatInfo.MinValueVariable.Abbreviation))
                                      {
                                          t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
                                      }
                                  }
                              });

            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 最小值常数添加值规则
        /// </summary>
        private void AddMinValueConstantRule()
        {
            // Lower-limit constant rule, active only when password mode is off, limits are on and
            // both limit types are Constant. The check is strict: min 0 with max 9999 passes, min
            // 10 with max 10 fails, and min 20 with max 5 fails.
            var rule = new Lambda(MinValueConstantProperty,
                                  t =>
                                  {
                                      var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                                      if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalLimit &&
                                          numFormatInfo.MinValueType == NumericCharValueType.Constant &&
                                          numFormatInfo.MaxValueType == NumericCharValueType.Constant)
                                      {
                                          if (numFormatInfo.MinValueConstant >= numFormatInfo.MaxValueConstant)
                                          {
                                              // The error text comes from
                                              // NumericCharNumberFormatChecker and is attached to
                                              // MinValueConstant; the mirrored rule attaches the
                                              // same text to MaxValueConstant.
                                              t.AddErrorResult(NumericCharNumberFormatChecker.GetMaxThanMinError());
                                          }
                                      }
                                  });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 最大值变量不能为空
        /// </summary>
        private void AddMaxValueVariableRule()
        {
            // Upper-limit address rule, identical to the lower one but gated on MaxValueType and
            // reading MaxValueVariable's abbreviation.
            var rule = new Lambda(MaxValueVariableProperty,
                              t =>
                              {
                                  var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                                  if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalLimit && numFormatInfo.MaxValueType == NumericCharValueType.Variable)
                                  {
                                      if (string.IsNullOrEmpty(numFormatInfo.MaxValueVariable.Abbreviation))
                                      {
                                          t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
                                      }
                                  }
                              });

            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 最大值常数添加值规则
        /// </summary>
        private void AddMaxValueConstantRule()
        {
            // Same condition and comparison as the lower constant rule, registered on
            // MaxValueConstant so an inverted or equal pair marks both fields; for example, min 5
            // with max 5 breaks both.
            var rule = new Lambda(MaxValueConstantProperty,
                                  t =>
                                  {
                                      var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                                      if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalLimit && numFormatInfo.MinValueType == NumericCharValueType.Constant &&
                                          numFormatInfo.MaxValueType == NumericCharValueType.Constant)
                                      {
                                          if (numFormatInfo.MinValueConstant >= numFormatInfo.MaxValueConstant)
                                          {
                                              t.AddErrorResult(NumericCharNumberFormatChecker.GetMaxThanMinError());
                                          }
                                      }
                                  });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 比例下限变量地址不能为空
        /// </summary>
        private void AddProportionMinValueVariableRule()
        {
            // Ratio lower address rule. Beyond password mode off and computation on, it needs
            // ComputationType RatioTransformation and ProportionMinValueType Variable; an empty
            // abbreviation on ProportionMinValueVariable is then an error.
            var rule = new Lambda(ProportionMinValueVariableProperty, t =>
                {
                    var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                    if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalComputation && numFormatInfo.ComputationType == NumericalComputationType.RatioTransformation &&
                        numFormatInfo.ProportionMinValueType == NumericCharValueType.Variable)
                    {
                        if (string.IsNullOrEmpty(numFormatInfo.ProportionMinValueVariable.Abbreviation))
                        {
                            t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
                        }
                    }
                });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 比例下限常数，不能大于等于上限常数
        /// </summary>
        private void AddProportionMinValueConstantRule()
        {
            // Ratio lower constant rule, active under RatioTransformation when both ratio types
            // are Constant. It is strict as well: the defaults 0 and 100 pass, 100 and 100 fail,
            // and 150 and 100 fail.
            var rule = new Lambda(ProportionMinValueConstantProperty,
                                  t =>
                                  {
                                      var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                                      if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalComputation &&
                                          numFormatInfo.ComputationType == NumericalComputationType.RatioTransformation &&
                                          numFormatInfo.ProportionMinValueType == NumericCharValueType.Constant &&
                                          numFormatInfo.ProportionMaxValueType == NumericCharValueType.Constant)
                                      {
                                          if (numFormatInfo.ProportionMinValueConstant >=
                                              numFormatInfo.ProportionMaxValueConstant)
                                          {
                                              t.AddErrorResult(NumericCharNumberFormatChecker.GetMaxThanMinError());
                                          }
                                      }
                                  });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 比例上限变量地址不能为空
        /// </summary>
        private void AddProportionMaxValueVariableRule()
        {
            // Ratio upper address rule, the counterpart of the lower one, reading
            // ProportionMaxValueType and ProportionMaxValueVariable.
            var rule = new Lambda(ProportionMaxValueVariableProperty, t =>
                {
                    var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                    if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalComputation && numFormatInfo.ComputationType == NumericalComputationType.RatioTransformation &&
                        numFormatInfo.ProportionMaxValueType == NumericCharValueType.Variable)
                    {
                        if (string.IsNullOrEmpty(numFormatInfo.ProportionMaxValueVariable.Abbreviation))
                        {
                            t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
                        }
                    }
                });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 比例上限常数，不能小于等于下限常数
        /// </summary>
        private void AddProportionMaxValueConstantRule()
        {
            // Same comparison as the ratio lower constant rule, registered on the upper constant
            // so both fields carry the error.
            var rule = new Lambda(ProportionMaxValueConstantProperty,
                                  t =>
                                  {
                                      var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                                      if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalComputation &&
                                          numFormatInfo.ComputationType == NumericalComputationType.RatioTransformation &&
                                          numFormatInfo.ProportionMinValueType == NumericCharValueType.Constant &&
                                          numFormatInfo.ProportionMaxValueType == NumericCharValueType.Constant)
                                      {
                                          if (numFormatInfo.ProportionMinValueConstant >=
                                              numFormatInfo.ProportionMaxValueConstant)
                                          {
                                              t.AddErrorResult(NumericCharNumberFormatChecker.GetMaxThanMinError());
                                          }
                                      }
                                  });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 数值偏移变量地址不能为空
        /// </summary>
        private void AddZoomValueVariableRule()
        {
            // Zoom address rule, gated on ComputationType Displacement and ZoomValueType Variable;
            // only an empty abbreviation fails it.
            var rule = new Lambda(ZoomValueVariableProperty, t =>
                {
                    var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                    if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalComputation &&
                        numFormatInfo.ComputationType == NumericalComputationType.Displacement &&
                        numFormatInfo.ZoomValueType == NumericCharValueType.Variable)
                    {
                        if (string.IsNullOrEmpty(numFormatInfo.ZoomValueVariable.Abbreviation))
                        {
                            t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
                        }
                    }
                });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 数值偏移量地址不能为空
        /// </summary>
        private void AddOffsetValueVariableRule()
        {
            // Offset address rule for Displacement, reading OffsetValueType (lower-case s) and
            // OffsetValueVariable, not the OffSet pair.
            var rule = new Lambda(OffsetValueVariableProperty,
                              t =>
                              {
                                  var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                                  if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalComputation && numFormatInfo.ComputationType == NumericalComputationType.Displacement &&
                                      numFormatInfo.OffsetValueType == NumericCharValueType.Variable)
                                  {
                                      if (string.IsNullOrEmpty(numFormatInfo.OffsetValueVariable.Abbreviation))
                                      {
                                          t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
                                      }
                                  }
                              });

            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 逻辑判断变量地址不能为空
        /// </summary>
        private void AddLogicValueVariableRule()
        {
            // Logic address rule, gated on ComputationType LogicOperation and LogicValueType
            // Variable.
            var rule = new Lambda(LogicValueVariableProperty, t =>
                {
                    var numFormatInfo = t.Target as NumericCharNumberFormatPropertyInfo;
                    if (!numFormatInfo.IsPassword && numFormatInfo.IsNumericalComputation && numFormatInfo.ComputationType == NumericalComputationType.LogicOperation &&
                        numFormatInfo.LogicValueType == NumericCharValueType.Variable)
                    {
                        if (string.IsNullOrEmpty(numFormatInfo.LogicValueVariable.Abbreviation))
                        {
                            t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
                        }
                    }
                });

            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Adds one entry per address child, pairing it with the properties that gate the matching
        /// rule and marking it as an address reference. Those properties are the switch,
        /// ComputationType where relevant, the value type and IsPassword. The gating lists match
        /// the conditions used in the rules and in IsPropertyEffective.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // The lower-limit address is gated by IsNumericalLimit, MinValueType and IsPassword,
            // the same three values its rule and IsPropertyEffective read.
            referenceRelations.Add(new ReferenceRelationInfo(
                MinValueVariableProperty,
                new IPropertyInfo[] { IsNumericalLimitProperty, MinValueTypeProperty, IsPasswordProperty },
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(
                MaxValueVariableProperty,
                new IPropertyInfo[] { IsNumericalLimitProperty, MaxValueTypeProperty, IsPasswordProperty },
                ReferenceTypes.Address));
            // The ratio addresses add IsNumericalComputation and ComputationType to their gates,
            // since they only apply under RatioTransformation.
            referenceRelations.Add(new ReferenceRelationInfo(
                ProportionMinValueVariableProperty,
                new IPropertyInfo[] { IsNumericalComputationProperty, ComputationTypeProperty, ProportionMinValueTypeProperty, IsPasswordProperty },
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(
                ProportionMaxValueVariableProperty,
                new IPropertyInfo[] { IsNumericalComputationProperty, ComputationTypeProperty, ProportionMaxValueTypeProperty, IsPasswordProperty },
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(
                ZoomValueVariableProperty,
                new IPropertyInfo[] { IsNumericalComputationProperty, ComputationTypeProperty, ZoomValueTypeProperty, IsPasswordProperty },
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(
                OffsetValueVariableProperty,
                new IPropertyInfo[] { IsNumericalComputationProperty, ComputationTypeProperty, OffsetValueTypeProperty, IsPasswordProperty },
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(
                LogicValueVariableProperty,
                new IPropertyInfo[] { IsNumericalComputationProperty, ComputationTypeProperty, LogicValueTypeProperty, IsPasswordProperty },
                ReferenceTypes.Address));
        }

        /// <summary>
        /// 指定属性是否有效
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            //下限数值是否有效
            if (property == MinValueVariableProperty)
            {
                // Each address is effective under the same condition its rule checks; for the
                // lower limit that is password mode off, limits on and MinValueType Variable.
                // Example: IsNumericalLimit true, MinValueType Variable and IsPassword true gives
                // false.
                return (!IsPassword && IsNumericalLimit && MinValueType == NumericCharValueType.Variable);
            }

            //上限数值是否有效
            if (property == MaxValueVariableProperty)
            {
                return (!IsPassword && IsNumericalLimit && MaxValueType == NumericCharValueType.Variable);
            }

            //比例运算的地址是否有效
            //下线
            if (property == ProportionMinValueVariableProperty)
            {
                // The ratio addresses are effective only under RatioTransformation with
                // computation on; a Variable ProportionMinValueType under Displacement still
                // reports false.
                return (!IsPassword && IsNumericalComputation &&
                        ComputationType == NumericalComputationType.RatioTransformation &&
                           ProportionMinValueType == NumericCharValueType.Variable);
            }
            //上限
            if (property == ProportionMaxValueVariableProperty)
            {
                return (!IsPassword && IsNumericalComputation &&
                        ComputationType == NumericalComputationType.RatioTransformation &&
                           ProportionMaxValueType == NumericCharValueType.Variable);
            }

            //数值偏移量的地址是否有效
            //乘常数
            if (property == ZoomValueVariableProperty)
            {
                // The zoom and offset addresses share the Displacement condition, each with its
                // own value type.
                return (!IsPassword && IsNumericalComputation &&
                        ComputationType == NumericalComputationType.Displacement &&
                           ZoomValueType == NumericCharValueType.Variable);
            }
            //偏移量
            if (property == OffsetValueVariableProperty)
            {
                return (!IsPassword && IsNumericalComputation &&
                        ComputationType == NumericalComputationType.Displacement &&
                           OffsetValueType == NumericCharValueType.Variable);
            }
            //数值逻辑判断的变量地址
            if (property == LogicValueVariableProperty)
            {
                return (!IsPassword && IsNumericalComputation &&
                        ComputationType == NumericalComputationType.LogicOperation &&
                           LogicValueType == NumericCharValueType.Variable);
            }

            // Every property not listed above, constants and macros included, falls through to the
            // base class's answer.
            return base.IsPropertyEffective(property);
        }


        #region 对象复制

        /// <summary>
        /// 将DTO转换为子对象
        /// </summary>
        /// <param name="numericCharNumberFormatPropertyInfoDto">Dto对象</param>
        /// <returns>子对象</returns>
        public static NumericCharNumberFormatPropertyInfo FetchAsChild(NumericCharNumberFormatPropertyInfoDto numericCharNumberFormatPropertyInfoDto)
        {
            // DataPortal.FetchChild creates the instance and passes the DTO to the private
            // Child_Fetch below, which CSLA finds by its signature.
            return DataPortal.FetchChild<NumericCharNumberFormatPropertyInfo>(numericCharNumberFormatPropertyInfoDto);
        }

        /// <summary>
        /// 将DTO转换为子对象的内部实现
        /// </summary>
        /// <param name="numericCharNumberFormatPropertyInfoDto">Dto对象</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(NumericCharNumberFormatPropertyInfoDto numericCharNumberFormatPropertyInfoDto)
        {
            if (numericCharNumberFormatPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharNumberFormatPropertyInfoDto");
            }
            //宏输出为升级
            if (numericCharNumberFormatPropertyInfoDto.Version < 1)
            {
                // A DTO with Version below 1 loads with no macros: both ids are cleared in the
                // caller's DTO itself before they are copied, so the DTO keeps the cleared values
                // after the call. Save always writes Version 1, so saved objects keep their macros
                // on the next fetch.
                numericCharNumberFormatPropertyInfoDto.InputMacro = Guid.Empty;
                numericCharNumberFormatPropertyInfoDto.OutputMacro = Guid.Empty;
            }
            // All assignments bypass property checks, so no rule runs and no notification is
            // raised while the object is half filled; OnFetched runs after the block.
            using (BypassPropertyChecks)
            {
                IsEnabled = numericCharNumberFormatPropertyInfoDto.IsEnabled;
                IsPassword = numericCharNumberFormatPropertyInfoDto.IsPassword;
                // Enum values pass through FromDto, the counterpart of the ToDto calls in Save.
                DataType = numericCharNumberFormatPropertyInfoDto.DataType.FromDto();
                IntegerValue = numericCharNumberFormatPropertyInfoDto.IntegerValue;
                DecimalValue = numericCharNumberFormatPropertyInfoDto.DecimalValue;
                IsShowPlus = numericCharNumberFormatPropertyInfoDto.IsShowPlus;
                IsShowBeforeZero = numericCharNumberFormatPropertyInfoDto.IsShowBeforeZero;
                IsNumericalLimit = numericCharNumberFormatPropertyInfoDto.IsNumericalLimit;
                // The types are restored before the constants, but with checks bypassed the order
                // does not trigger or affect any rule here.
                MinValueType = numericCharNumberFormatPropertyInfoDto.MinValueType.FromDto();
                MaxValueType = numericCharNumberFormatPropertyInfoDto.MaxValueType.FromDto();
                MinValueConstant = numericCharNumberFormatPropertyInfoDto.MinValueConstant;
                MaxValueConstant = numericCharNumberFormatPropertyInfoDto.MaxValueConstant;
                // An address child is replaced only when the DTO carries one; a null DTO field
                // leaves the property as it was.
                if (numericCharNumberFormatPropertyInfoDto.MinValueVariable != null)
                {
                    MinValueVariable = AddressInfo.FetchAsChild(numericCharNumberFormatPropertyInfoDto.MinValueVariable);
                }
                if (numericCharNumberFormatPropertyInfoDto.MaxValueVariable != null)
                {
                    MaxValueVariable = AddressInfo.FetchAsChild(numericCharNumberFormatPropertyInfoDto.MaxValueVariable);
                }
                IsExceedUpperLimit = numericCharNumberFormatPropertyInfoDto.IsExceedUpperLimit;
                IsLowerLowerLimit = numericCharNumberFormatPropertyInfoDto.IsLowerLowerLimit;
                IsTwinkleWhenLowerLimit = numericCharNumberFormatPropertyInfoDto.IsTwinkleWhenLowerLimit;
                IsTwinkleWhenUpperLimit = numericCharNumberFormatPropertyInfoDto.IsTwinkleWhenUpperLimit;
                UpperLimitColor = numericCharNumberFormatPropertyInfoDto.UpperLimitColor;
                LowerLimitColor = numericCharNumberFormatPropertyInfoDto.LowerLimitColor;
                IsNumericalComputation = numericCharNumberFormatPropertyInfoDto.IsNumericalComputation;
                ComputationType = numericCharNumberFormatPropertyInfoDto.ComputationType.FromDto();
                ProportionMinValueType = numericCharNumberFormatPropertyInfoDto.ProportionMinValueType.FromDto();
                ProportionMaxValueType = numericCharNumberFormatPropertyInfoDto.ProportionMaxValueType.FromDto();
                ProportionMinValueConstant = numericCharNumberFormatPropertyInfoDto.ProportionMinValueConstant;
                ProportionMaxValueConstant = numericCharNumberFormatPropertyInfoDto.ProportionMaxValueConstant;
                if (numericCharNumberFormatPropertyInfoDto.ProportionMinValueVariable != null)
                {
                    ProportionMinValueVariable = AddressInfo.FetchAsChild(numericCharNumberFormatPropertyInfoDto.ProportionMinValueVariable);
                }
                if (numericCharNumberFormatPropertyInfoDto.ProportionMaxValueVariable != null)
                {
                    ProportionMaxValueVariable = AddressInfo.FetchAsChild(numericCharNumberFormatPropertyInfoDto.ProportionMaxValueVariable);
                }
                ZoomValueType = numericCharNumberFormatPropertyInfoDto.ZoomValueType.FromDto();
                OffsetValueType = numericCharNumberFormatPropertyInfoDto.OffsetValueType.FromDto();
                ZoomValueConstant = numericCharNumberFormatPropertyInfoDto.ZoomValueConstant;
                OffsetValueConstant = numericCharNumberFormatPropertyInfoDto.OffsetValueConstant;
                if (numericCharNumberFormatPropertyInfoDto.ZoomValueVariable != null)
                {
                    ZoomValueVariable = AddressInfo.FetchAsChild(numericCharNumberFormatPropertyInfoDto.ZoomValueVariable);
                }
                if (numericCharNumberFormatPropertyInfoDto.OffsetValueVariable != null)
                {
                    OffsetValueVariable = AddressInfo.FetchAsChild(numericCharNumberFormatPropertyInfoDto.OffsetValueVariable);
                }
                LogicType = numericCharNumberFormatPropertyInfoDto.LogicType.FromDto();
                LogicValueType = numericCharNumberFormatPropertyInfoDto.LogicValueType.FromDto();
                LogicValueConstant = numericCharNumberFormatPropertyInfoDto.LogicValueConstant;
                if (numericCharNumberFormatPropertyInfoDto.LogicValueVariable != null)
                {
                    LogicValueVariable = AddressInfo.FetchAsChild(numericCharNumberFormatPropertyInfoDto.LogicValueVariable);
                }
                OffSetValueType = numericCharNumberFormatPropertyInfoDto.OffSetValueType.FromDto();
                OffSetValue = numericCharNumberFormatPropertyInfoDto.OffSetValue;

                // Runs after every address child is assigned, so the four data type flags it sets
                // apply to the fetched children and override whatever their DTOs stored.
                EnableAddressDataTypeProperty();
                // The macro ids are read after the Version check above, so a DTO below Version 1
                // yields Guid.Empty for both.
                InputMacro = numericCharNumberFormatPropertyInfoDto.InputMacro;
                OutputMacro = numericCharNumberFormatPropertyInfoDto.OutputMacro;
            }
            // Called last, after the bypass block, so Init attaches the handlers to the address
            // children just assigned.
            OnFetched();
        }

        /// <summary>
        /// Saves to the DTO.
        /// </summary>
        /// <param name="numericCharNumberFormatPropertyInfoDto">Dto</param>
        public void Save(NumericCharNumberFormatPropertyInfoDto numericCharNumberFormatPropertyInfoDto)
        {
            // Save fills a DTO supplied by the caller rather than returning one, so any DTO field
            // not written here keeps whatever it held.
            if (numericCharNumberFormatPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharNumberFormatPropertyInfoDto");
            }
            // Scalars and enums are copied unconditionally; enum values go through ToDto.
            numericCharNumberFormatPropertyInfoDto.IsEnabled = IsEnabled;
            numericCharNumberFormatPropertyInfoDto.IsPassword = IsPassword;
            numericCharNumberFormatPropertyInfoDto.DataType = DataType.ToDto();
            numericCharNumberFormatPropertyInfoDto.IntegerValue = IntegerValue;
            numericCharNumberFormatPropertyInfoDto.DecimalValue = DecimalValue;
            numericCharNumberFormatPropertyInfoDto.IsShowPlus = IsShowPlus;
            numericCharNumberFormatPropertyInfoDto.IsShowBeforeZero = IsShowBeforeZero;
            numericCharNumberFormatPropertyInfoDto.IsNumericalLimit = IsNumericalLimit;
            numericCharNumberFormatPropertyInfoDto.MinValueType = MinValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.MaxValueType = MaxValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.MinValueConstant = MinValueConstant;
            numericCharNumberFormatPropertyInfoDto.MaxValueConstant = MaxValueConstant;
            // A null address child is skipped, leaving the DTO field as it was. Otherwise an
            // existing nested DTO is reused, or created when absent, and the child then writes
            // itself into it.
            if (MinValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.MinValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.MinValueVariable = new AddressInfoDto();
                }
                MinValueVariable.Save(numericCharNumberFormatPropertyInfoDto.MinValueVariable);
            }
            if (MaxValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.MaxValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.MaxValueVariable = new AddressInfoDto();
                }
                MaxValueVariable.Save(numericCharNumberFormatPropertyInfoDto.MaxValueVariable);
            }
            numericCharNumberFormatPropertyInfoDto.IsExceedUpperLimit = IsExceedUpperLimit;
            numericCharNumberFormatPropertyInfoDto.IsLowerLowerLimit = IsLowerLowerLimit;
            numericCharNumberFormatPropertyInfoDto.IsTwinkleWhenLowerLimit = IsTwinkleWhenLowerLimit;
            numericCharNumberFormatPropertyInfoDto.IsTwinkleWhenUpperLimit = IsTwinkleWhenUpperLimit;
            numericCharNumberFormatPropertyInfoDto.UpperLimitColor = UpperLimitColor;
            numericCharNumberFormatPropertyInfoDto.LowerLimitColor = LowerLimitColor;
            numericCharNumberFormatPropertyInfoDto.IsNumericalComputation = IsNumericalComputation;
            numericCharNumberFormatPropertyInfoDto.ComputationType = ComputationType.ToDto();
            numericCharNumberFormatPropertyInfoDto.ProportionMinValueType = ProportionMinValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.ProportionMaxValueType = ProportionMaxValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.ProportionMinValueConstant = ProportionMinValueConstant;
            numericCharNumberFormatPropertyInfoDto.ProportionMaxValueConstant = ProportionMaxValueConstant;
            // The proportion, zoom, offset and logic children below follow the same
            // create-if-absent, then Save, pattern.
            if (ProportionMinValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.ProportionMinValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.ProportionMinValueVariable = new AddressInfoDto();
                }
                ProportionMinValueVariable.Save(numericCharNumberFormatPropertyInfoDto.ProportionMinValueVariable);
            }
            if (ProportionMaxValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.ProportionMaxValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.ProportionMaxValueVariable = new AddressInfoDto();
                }
                ProportionMaxValueVariable.Save(numericCharNumberFormatPropertyInfoDto.ProportionMaxValueVariable);
            }
            numericCharNumberFormatPropertyInfoDto.ZoomValueType = ZoomValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.OffsetValueType = OffsetValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.ZoomValueConstant = ZoomValueConstant;
            numericCharNumberFormatPropertyInfoDto.OffsetValueConstant = OffsetValueConstant;
            if (ZoomValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.ZoomValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.ZoomValueVariable = new AddressInfoDto();
                }
                ZoomValueVariable.Save(numericCharNumberFormatPropertyInfoDto.ZoomValueVariable);
            }
            if (OffsetValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.OffsetValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.OffsetValueVariable = new AddressInfoDto();
                }
                OffsetValueVariable.Save(numericCharNumberFormatPropertyInfoDto.OffsetValueVariable);
            }
            numericCharNumberFormatPropertyInfoDto.LogicType = LogicType.ToDto();
            numericCharNumberFormatPropertyInfoDto.LogicValueType = LogicValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.LogicValueConstant = LogicValueConstant;
            if (LogicValueVariable != null)
            {
                if (numericCharNumberFormatPropertyInfoDto.LogicValueVariable == null)
                {
                    numericCharNumberFormatPropertyInfoDto.LogicValueVariable = new AddressInfoDto();
                }
                LogicValueVariable.Save(numericCharNumberFormatPropertyInfoDto.LogicValueVariable);
            }
            numericCharNumberFormatPropertyInfoDto.OffSetValueType = OffSetValueType.ToDto();
            numericCharNumberFormatPropertyInfoDto.OffSetValue = OffSetValue;
            numericCharNumberFormatPropertyInfoDto.InputMacro = InputMacro;
            numericCharNumberFormatPropertyInfoDto.OutputMacro = OutputMacro;
            // Written last; Child_Fetch treats any lower value as carrying no macro settings, so
            // this stamp keeps InputMacro and OutputMacro on reload.
            numericCharNumberFormatPropertyInfoDto.Version = 1;
        }
        #endregion
    }
}
