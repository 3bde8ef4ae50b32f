/*
 * Holds one word-function action of a switch part as a CSLA child business object: a target
 * Address, a function type (add, subtract, increase, decrease, constant, ASCII, bitwise or logic)
 * and the operands each type uses, kept in child DataInfo and AddressInfo objects. Operand setters
 * and the child change handlers call SetContent, which rebuilds the display strings Content and
 * ShortContent for the current function type. Child_Create or Child_Fetch must fill the children
 * before Init runs, because Init dereferences them and subscribes to their change events. Lambda
 * rules and IsPropertyEffective decide which operands are checked and which count for the chosen
 * type. Save copies all state back into a dto.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ReferenceTypes = FenviDor.Hmi.Reference.ReferenceTypes;

namespace FenviDor.Components.Parts.SwitchPart {
    [Serializable]
    public class SwitchWordFuncInfo : SwitchActionListItemBase<SwitchWordFuncInfo>, ISwitchWordFuncModel {
        #region Properties

        /// <summary>
        /// Plain CSLA-registered value. Its setter does not call SetContent, so changing the action
        /// never alters Content.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType> ActionProperty =
            RegisterProperty<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType>(c => c.Action);

        /// <summary>
        /// 动作
        /// </summary>
        public override FenviDor.Hmi.Components.Parts.SwitchPart.SwitchActionType Action {
            get { return GetProperty(ActionProperty); }
            set { SetProperty(ActionProperty, value); }
        }

        /// <summary>
        /// 功能标识
        /// </summary>
        public override FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFunctionType Function {
            // Always reports Word and the setter discards its value, so neither Child_Fetch nor
            // Save carries this property.
            get { return FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFunctionType.Word; }
            set { }
        }

        /// <summary>
        /// Set by SetContent and loaded by Child_Fetch. OnFetched then calls SetContent, so a
        /// loaded value is replaced with freshly built text once all five guarded children exist.
        /// </summary>
        public static readonly PropertyInfo<string> ContentProperty =
            RegisterProperty<string>(c => c.Content);

        /// <summary>
        /// 内容
        /// </summary>
        public override string Content {
            get { return GetProperty(ContentProperty); }
            set { SetProperty(ContentProperty, value); }
        }

        /// <summary>
        /// Selects which case SetContent formats, which lambda rules apply, which limits are
        /// enabled and which operands IsPropertyEffective counts.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType> FuncTypeProperty =
            RegisterProperty<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType>(c => c.FuncType);

        /// <summary>
        /// 字函数类型
        /// </summary>
        public FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType FuncType {
            get { return GetProperty(FuncTypeProperty); }
            set {
                // The value is stored before SetContent so the text is rebuilt from the new type.
                // The OnPropertyChanged override also reacts to this property by recomputing the
                // Enable state of both limits.
                SetProperty(FuncTypeProperty, value);
                SetContent();
            }
        }

        public static readonly PropertyInfo<Boolean> LoopIsEnabledProperty =
            RegisterProperty<Boolean>(c => c.LoopIsEnabled);

        /// <summary>
        /// 循环
        /// </summary>
        public Boolean LoopIsEnabled {
            get { return GetProperty(LoopIsEnabledProperty); }
            // Loop and ReverseIsEnabled have the same effect everywhere in this class: either flag
            // adds the opposite limit to the add/subtract family's text, rules and enable state.
            set {
                SetProperty(LoopIsEnabledProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// Read together with LoopIsEnabled as an either-or flag by SetContent, the limit rules,
        /// the Enable updates and IsPropertyEffective.
        /// </summary>
        public static readonly PropertyInfo<Boolean> ReverseIsEnabledProperty =
            RegisterProperty<Boolean>(c => c.ReverseIsEnabled);

        /// <summary>
        /// 进行反方向判定
        /// </summary>
        public Boolean ReverseIsEnabled {
            get { return GetProperty(ReverseIsEnabledProperty); }
            set {
                SetProperty(ReverseIsEnabledProperty, value);
                SetContent();
            }
        }

        public static readonly PropertyInfo<Boolean> ImmediatelyAfterActionProperty =
            RegisterProperty<Boolean>(c => c.ImmediatelyAfterAction);

        /// <summary>
        /// 动作之后立即执行一次
        /// </summary>
        public Boolean ImmediatelyAfterAction {
            get { return GetProperty(ImmediatelyAfterActionProperty); }
            // No SetContent call here, since this flag is not part of the display text.
            set { SetProperty(ImmediatelyAfterActionProperty, value); }
        }

        /// <summary>
        /// Child relationship with a private setter, so only Child_Create and Child_Fetch replace
        /// the instance. Edits made inside the child reach this object through
        /// AddSubtract_PropertyChanged, which Init attaches to whatever instance is current when it
        /// runs.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> AddSubtractProperty =
            RegisterProperty<DataInfo>(c => c.AddSubtract, RelationshipTypes.Child);

        /// <summary>
        /// 加减量
        /// </summary>
        public DataInfo AddSubtract {
            get { return GetProperty(AddSubtractProperty); }
            // SetContent returns early unless Address, AddSubtract, ConstantValue, ASCIIVariable
            // and LogicVariable are all set, so this call does nothing while Child_Create or
            // Child_Fetch is still assigning children.
            private set {
                SetProperty(AddSubtractProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// Upper bound for add and increase, and for subtract and decrease only when Loop or
        /// Reverse is on. Its Enable flag is driven by UpdataUpperLimitState.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> UpperLimitProperty =
            RegisterProperty<DataInfo>(c => c.UpperLimit, RelationshipTypes.Child);

        /// <summary>
        /// 上限值
        /// </summary>
        public DataInfo UpperLimit {
            get { return GetProperty(UpperLimitProperty); }
            // Unlike AddSubtract, replacing the limit does not rebuild the text. Child_Create and
            // OnFetched call SetContent once all children are in place.
            private set {
                SetProperty(UpperLimitProperty, value);
            }
        }

        /// <summary>
        /// Lower bound, mirror of UpperLimit. It is always used by subtract and decrease, and used
        /// by add and increase only with Loop or Reverse.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> LowerLimitProperty =
            RegisterProperty<DataInfo>(c => c.LowerLimit, RelationshipTypes.Child);

        /// <summary>
        /// 下限值
        /// </summary>
        public DataInfo LowerLimit {
            get { return GetProperty(LowerLimitProperty); }
            private set {
                SetProperty(LowerLimitProperty, value);
            }
        }

        /// <summary>
        /// Stored, defaulted to 0.1 in Child_Create and saved. It does not take part in SetContent
        /// or in any rule, so its setter does not rebuild the text.
        /// </summary>
        public static readonly PropertyInfo<Double> LagTimeProperty =
            RegisterProperty<Double>(c => c.LagTime);

        /// <summary>
        /// 延时时间
        /// </summary>
        public Double LagTime {
            get { return GetProperty(LagTimeProperty); }
            set { SetProperty(LagTimeProperty, value); }
        }

        /// <summary>
        /// Same handling as LagTime: defaulted to 0.1, copied by Child_Fetch and Save, and absent
        /// from the text and the rules.
        /// </summary>
        public static readonly PropertyInfo<Double> ExecutionTimeProperty =
            RegisterProperty<Double>(c => c.ExecutionTime);

        /// <summary>
        /// 执行周期
        /// </summary>
        public Double ExecutionTime {
            get { return GetProperty(ExecutionTimeProperty); }
            set { SetProperty(ExecutionTimeProperty, value); }
        }

        /// <summary>
        /// Operand of the Constant function only. IsValid counts its validity only for that type,
        /// and IsPropertyEffective reports it as effective only then.
        /// </summary>
        public static readonly PropertyInfo<DataInfo> ConstantValueProperty =
            RegisterProperty<DataInfo>(c => c.ConstantValue, RelationshipTypes.Child);

        /// <summary>
        /// 常数值
        /// </summary>
        public DataInfo ConstantValue {
            get { return GetProperty(ConstantValueProperty); }
            private set {
                SetProperty(ConstantValueProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// Chooses whether the ASCII function takes ASCIIConstant or ASCIIVariable. The choice
        /// affects SetContent, both ASCII rules (through the Dependency in AddBusinessRules) and
        /// IsPropertyEffective.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType> ASCIIValueTypeProperty =
            RegisterProperty<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType>(c => c.ASCIIValueType);

        /// <summary>
        /// ASCII转换数值类型
        /// </summary>
        public FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType ASCIIValueType {
            get { return GetProperty(ASCIIValueTypeProperty); }
            set {
                SetProperty(ASCIIValueTypeProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// Validated only when FuncType is ASCII and ASCIIValueType is Constant. The value must not
        /// be empty and must be at most 64 characters long, so a 64-character text passes and a
        /// 65-character one fails.
        /// </summary>
        public static readonly PropertyInfo<String> ASCIIConstantProperty =
            RegisterProperty<String>(c => c.ASCIIConstant);

        /// <summary>
        /// ASCII转换数值常数
        /// </summary>
        public String ASCIIConstant {
            get { return GetProperty(ASCIIConstantProperty); }
            set {
                SetProperty(ASCIIConstantProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// Address read by the ASCII function in variable mode. Init fixes its data type to ASCII
        /// and turns its word count on.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ASCIIVariableProperty =
            RegisterProperty<AddressInfo>(c => c.ASCIIVariable);

        /// <summary>
        /// ASCII转换数值变量
        /// </summary>
        public AddressInfo ASCIIVariable {
            get { return GetProperty(ASCIIVariableProperty); }
            set {
                SetProperty(ASCIIVariableProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// Saved and loaded but not shown in Content. The setter still calls SetContent, which just
        /// rebuilds the same text.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUincodeProperty =
            RegisterProperty<bool>(c => c.IsUincode);

        /// <summary>
        /// 是否使用Unicode编码
        /// </summary>
        public bool IsUincode {
            get { return GetProperty(IsUincodeProperty); }
            set {
                SetProperty(IsUincodeProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// Like IsUincode, it is stored and saved and does not affect the display text.
        /// </summary>
        public static readonly PropertyInfo<bool> IsExChangeHLByteProperty =
            RegisterProperty<bool>(c => c.IsExChangeHLByte);

        /// <summary>
        /// 是否交换高低字节
        /// </summary>
        public bool IsExChangeHLByte {
            get { return GetProperty(IsExChangeHLByteProperty); }
            set {
                SetProperty(IsExChangeHLByteProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// In the Bitwise text only Add picks the first label. Any other mode value shows the
        /// subtract label.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode> BitwiseModeProperty =
            RegisterProperty<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode>(c => c.BitwiseMode);

        /// <summary>
        /// 移位方式
        /// </summary>
        public FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode BitwiseMode {
            get { return GetProperty(BitwiseModeProperty); }
            set {
                SetProperty(BitwiseModeProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// Shift count shown as the last field of the Bitwise text. Child_Create defaults it to 1.
        /// </summary>
        public static readonly PropertyInfo<Int32> BitwiseDigitProperty =
            RegisterProperty<Int32>(c => c.BitwiseDigit);

        /// <summary>
        /// 移位位数
        /// </summary>
        public Int32 BitwiseDigit {
            get { return GetProperty(BitwiseDigitProperty); }
            set {
                SetProperty(BitwiseDigitProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// 逻辑运算方式
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode> LogicModeProperty =
            RegisterProperty<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode>(c => c.LogicMode);

        /// <summary>
        /// 逻辑运算方式
        /// </summary>
        public FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode LogicMode {
            // Picks the operator label in the Logic text. NOT also drops the operand, because
            // SetContent appends one only for the other modes.
            get { return GetProperty(LogicModeProperty); }
            set {
                SetProperty(LogicModeProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// Chooses between LogicConstant and LogicVariable as the Logic operand. It gates the
        /// LogicVariable rule and LogicVariable's effectiveness.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType> LogicValueTypeProperty =
            RegisterProperty<FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType>(c => c.LogicValueType);

        /// <summary>
        /// 逻辑运算数据源
        /// </summary>
        public FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType LogicValueType {
            get { return GetProperty(LogicValueTypeProperty); }
            set {
                SetProperty(LogicValueTypeProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// 逻辑常数
        /// </summary>
        public static readonly PropertyInfo<uint> LogicConstantProperty =
            RegisterProperty<uint>(c => c.LogicConstant);

        /// <summary>
        /// 逻辑常数
        /// </summary>
        public uint LogicConstant {
            // Shown in the Logic text as uppercase hexadecimal with no prefix. The default 0xFFFF
            // shows as "FFFF", and 10 would show as "A".
            get { return GetProperty(LogicConstantProperty); }
            set {
                SetProperty(LogicConstantProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// Operand address for Logic in variable mode. It is checked by AddLogicVariableRule, and
        /// its data type is kept equal to Address.DataType whatever LogicValueType is.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> LogicVariableProperty =
            RegisterProperty<AddressInfo>(c => c.LogicVariable);

        /// <summary>
        /// 逻辑变量
        /// </summary>
        public AddressInfo LogicVariable {
            get {
                return GetProperty(LogicVariableProperty);
            }
            set {
                SetProperty(LogicVariableProperty, value);
                SetContent();
            }
        }

        /// <summary>
        /// 地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressProperty =
            RegisterProperty<AddressInfo>(c => c.Address, RelationshipTypes.Child);

        /// <summary>
        /// 地址
        /// </summary>
        public AddressInfo Address {
            // Target address written by the function. It is always effective, and its data type
            // drives the data type of every variable operand through UpdateDateType and the change
            // handlers.
            get { return GetProperty(AddressProperty); }
            private set {
                SetProperty(AddressProperty, value);
            }
        }

        /// <summary>
        /// 短内容
        /// </summary>
        public static readonly PropertyInfo<String> ShortContentProperty =
            RegisterProperty<String>(c => c.ShortContent);

        /// <summary>
        /// 短内容
        /// </summary>
        public override String ShortContent {
            // SetContent always sets this to Address.Abbreviation alone, whatever the function
            // type.
            get { return GetProperty(ShortContentProperty); }
            set {
                SetProperty(ShortContentProperty, value);
            }
        }

        #endregion Properties

        /// <summary>
        /// Public way to rebuild Content and ShortContent from outside, with the same five-child
        /// guard as every other call.
        /// </summary>
        public override void UpdateContent() {
            SetContent();
        }

        /// <summary>
        /// Returns true for every property, so CSLA authorization never blocks reading any field of
        /// this object.
        /// </summary>
        public override bool CanReadProperty(IPropertyInfo property) {
            return true;
        }

        /// <summary>
        /// Returns true for every property, so writes through the property setters are never
        /// refused on authorization grounds.
        /// </summary>
        public override bool CanWriteProperty(IPropertyInfo property) {
            return true;
        }



        /// <summary>
        /// The lambda rules are attached to the dependent properties but read FuncType, the value
        /// types and the loop flag. These Dependency entries make CSLA rerun those rules when a
        /// driving property changes; otherwise an error would stay stale after, for example,
        /// switching FuncType away from ASCII.
        /// </summary>
        protected override void AddBusinessRules() {
            base.AddBusinessRules();
            // A change of FuncType re-checks both ASCII operands and the logic variable. The next
            // two lines add the narrower triggers on each value-type selector.
            BusinessRules.AddRule(new Dependency(FuncTypeProperty, ASCIIConstantProperty, ASCIIVariableProperty, LogicVariableProperty));
            BusinessRules.AddRule(new Dependency(ASCIIValueTypeProperty, ASCIIConstantProperty, ASCIIVariableProperty));
            BusinessRules.AddRule(new Dependency(LogicValueTypeProperty, LogicVariableProperty));
            // Both limits are re-checked when FuncType or LoopIsEnabled changes, so the
            // lower-than-upper error appears or clears with the mode.
            BusinessRules.AddRule(new Dependency(FuncTypeProperty, LoopIsEnabledProperty, LowerLimitProperty));
            BusinessRules.AddRule(new Dependency(FuncTypeProperty, LoopIsEnabledProperty, UpperLimitProperty));
            BusinessRules.AddRule(new Dependency(LoopIsEnabledProperty, LowerLimitProperty));
            BusinessRules.AddRule(new Dependency(LoopIsEnabledProperty, UpperLimitProperty));

            // Each helper registers one Lambda rule. The last two attach the same
            // lower-versus-upper comparison to each limit, so the error shows on both fields.
            AddASCIIConstantRule();
            AddASCIIVariableRule();
            AddLogicVariableRule();
            AddLowerThanUpperRule();
            AddUpperThanLowerRule();
        }

        /// <summary>
        /// The base call runs first so the change notification goes out before the limit Enable
        /// flags are recomputed from the three inputs that decide them.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName) {
            base.OnPropertyChanged(propertyName);

            if (propertyName == FuncTypeProperty.Name || propertyName == LoopIsEnabledProperty.Name || propertyName == ReverseIsEnabledProperty.Name) {
                UpdataLowerLimitState();
                UpdataUpperLimitState();
            }
        }

        /// <summary>
        /// Enabled for subtract and decrease at all times, and for add and increase only when Loop
        /// or Reverse is on. Every other function type disables it, so Add with both flags off
        /// gives false, Add with Loop on gives true, and Constant gives false. This matches the
        /// LowerLimit branch of IsPropertyEffective.
        /// </summary>
        private void UpdataLowerLimitState() {
            if (((FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Add || FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Increase) && (this.LoopIsEnabled || this.ReverseIsEnabled))
                || FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Subtract || FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Decrease) {
                LowerLimit.Enable = true;
            } else {
                LowerLimit.Enable = false;
            }
        }

        /// <summary>
        /// The reverse of the lower rule: always on for add and increase, and on for subtract and
        /// decrease only with Loop or Reverse, because &amp;&amp; binds tighter than || in the
        /// condition. For example, Decrease with both flags off gives false.
        /// </summary>
        private void UpdataUpperLimitState() {
            if ((FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Subtract || FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Decrease) && (this.LoopIsEnabled || this.ReverseIsEnabled)
                || FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Add || FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Increase) {
                UpperLimit.Enable = true;
            } else {
                UpperLimit.Enable = false;
            }
        }

        /// <summary>
        /// The rule runs for ASCIIConstantProperty but returns without an error unless the function
        /// is ASCII with a constant value. The empty test runs first, so an empty string gets the
        /// missing-value message and never reaches the length test.
        /// </summary>
        private void AddASCIIConstantRule() {
            var rule = new Lambda(ASCIIConstantProperty, t => {
                SwitchWordFuncInfo item = t.Target as SwitchWordFuncInfo;
                if (item.FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.ASCII && item.ASCIIValueType == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType.Constant) {
                    if (item.ASCIIConstant == String.Empty) { 
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchWordFuncInfo.AddASCIIConstantNull}"));
                    } else if (item.ASCIIConstant.Length > 64) {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchWordFuncInfo.AddASCIIConstantRule3}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Reports a missing reference only for ASCII in variable mode when the variable exists and
        /// its Abbreviation is empty. A null variable yields no error.
        /// </summary>
        private void AddASCIIVariableRule() {
            var rule = new Lambda(ASCIIVariableProperty, t => {
                SwitchWordFuncInfo item = t.Target as SwitchWordFuncInfo;
                if (item.FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.ASCII && item.ASCIIValueType == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType.Variable
                    && item.ASCIIVariable != null && item.ASCIIVariable.Abbreviation == String.Empty) {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Same test as the ASCII variable rule, gated on the Logic function and LogicValueType
        /// being Variable.
        /// </summary>
        private void AddLogicVariableRule() {
            var rule = new Lambda(LogicVariableProperty, t => {
                SwitchWordFuncInfo item = t.Target as SwitchWordFuncInfo;
                if (item.FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Logic && item.LogicValueType == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType.Variable
                    && item.LogicVariable != null && item.LogicVariable.Abbreviation == String.Empty) {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Applies to every function type other than Logic, ASCII, Bitwise and Constant, and only
        /// when Loop or Reverse is on. The comparison runs only when both limits are constants; a
        /// variable limit on either side skips it. Double.Parse reads each constant with the
        /// current culture.
        /// </summary>
        private void AddLowerThanUpperRule() {
            var rule = new Lambda(LowerLimitProperty, t => {
                SwitchWordFuncInfo item = t.Target as SwitchWordFuncInfo;
                if (item.FuncType != Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Logic
                    && item.FuncType != Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.ASCII
                    && item.FuncType != Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Bitwise
                    && item.FuncType != Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Constant) {
                    if (item.LoopIsEnabled || item.ReverseIsEnabled) {
                        if (item.LowerLimit.Type == NumberType.Constant && item.UpperLimit.Type == NumberType.Constant) {
                            // Equal values also fail. Lower "0" with upper "100" passes, but lower
                            // "100" with upper "100" reports the error.
                            if (Double.Parse(item.LowerLimit.Constant) >= Double.Parse(item.UpperLimit.Constant)) {
                                t.AddErrorResult(StringParser.Parse("${res:下限值上限值同时为常数时，下限值必须小于上限值！}"));
                            }
                        }
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Same comparison attached to UpperLimitProperty. The limit change handlers re-check both
        /// properties, so the error appears on and clears from the two fields together.
        /// </summary>
        private void AddUpperThanLowerRule() {
            var rule = new Lambda(UpperLimitProperty, t => {
                SwitchWordFuncInfo item = t.Target as SwitchWordFuncInfo;
                if (item.FuncType != Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Logic
                    && item.FuncType != Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.ASCII
                    && item.FuncType != Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Bitwise
                    && item.FuncType != Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Constant) {
                    if (item.LoopIsEnabled || item.ReverseIsEnabled) {
                        if (item.LowerLimit.Type == NumberType.Constant && item.UpperLimit.Type == NumberType.Constant) {
                            if (Double.Parse(item.LowerLimit.Constant) >= Double.Parse(item.UpperLimit.Constant)) {
                                t.AddErrorResult(StringParser.Parse("${res:下限值上限值同时为常数时，下限值必须小于上限值！}"));
                            }
                        }
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 设置显示的内容
        /// </summary>
        private void SetContent() {
            // The guard makes SetContent do nothing while any of these five children is missing,
            // as during Child_Create and Child_Fetch before every child is assigned. UpperLimit
            // and LowerLimit are not in the guard, yet the add and subtract cases read them.
            if (Address != null && AddSubtract != null && ConstantValue != null && ASCIIVariable != null && LogicVariable != null) {
                String add = String.Empty;
                // With a device and an address reference, the text is built from register parts.
                // With a device "D", register "R", address "10" and reference "X", the label form
                // is "D:L[R(10+X)]" for label "L", the offset form with offset 2 is "D:R(10+X+2)",
                // and the plain form is "D:R(10+X)". Without a reference the address's own
                // DeviceAndAbbreviation is used.
                if (Address.AddressReference != null && Address.AddressReference.Abbreviation != String.Empty && Address.DeviceInfo != null) {
                    if (Address.IsLabelAddress && Address.AddressLabelInfo != null) {
                        add = String.Format("{0}:{1}[{2}({3}+{4})]",
                            Address.DeviceInfo.Name,
                            Address.AddressLabelInfo.Name,
                            Address.AddressLabelInfo.AddressInfo.RegName,
                            Address.AddressLabelInfo.AddressInfo.RegAddr,
                            Address.AddressReference.Abbreviation);
                    } else if (Address.UseAddressReference && Address.UseOffset) {
                        add = String.Format("{0}:{1}({2}+{3}+{4})",
                           Address.DeviceInfo.Name,
                           Address.RegName,
                           Address.RegAddr,
                           Address.AddressReference.Abbreviation,
                           Address.Offset);
                    } else {
                        add = String.Format("{0}:{1}({2}+{3})",
                            Address.DeviceInfo.Name,
                            Address.RegName,
                            Address.RegAddr,
                            Address.AddressReference.Abbreviation);
                    }
                } else {
                    add = Address.DeviceAndAbbreviation;
                }
                ShortContent = String.Format("{0}", Address.Abbreviation);
                // Each case starts with the localized function name, then the address text, then
                // its operands. A DataInfo operand shows its Constant when its Type is Constant
                // and its Variable's Abbreviation otherwise. A FuncType with no case leaves
                // Content unchanged.
                switch (this.FuncType) {
                    case SwitchWordFuncType.Add:
                        // Add shows step and upper limit, plus the lower limit only with Loop or
                        // Reverse. With defaults on "D:R(10+X)" that gives the Add name followed
                        // by "D:R(10+X) 1 100", and with Loop on " 0" is appended.
                        Content = String.Format("{0} {1} {2} {3}",
                         StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Add}"),
                         add,
                         (AddSubtract.Type == NumberType.Constant ? Convert.ToString(AddSubtract.Constant) : AddSubtract.Variable.Abbreviation),
                         (UpperLimit.Type == NumberType.Constant ? Convert.ToString(UpperLimit.Constant) : UpperLimit.Variable.Abbreviation));
                        if (LoopIsEnabled || ReverseIsEnabled) {
                            Content = String.Format("{0} {1}", Content,
                            (LowerLimit.Type == NumberType.Constant ? Convert.ToString(LowerLimit.Constant) : LowerLimit.Variable.Abbreviation));
                        }
                        break;
                    case SwitchWordFuncType.Subtract:
                        // Subtract shows the step, then the upper limit only with Loop or Reverse,
                        // and then the lower limit always. The lower limit therefore stays last in
                        // both layouts.
                        Content = String.Format("{0} {1} {2}",
                            StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Subtract}"),
                            add,
                            (AddSubtract.Type == NumberType.Constant ? Convert.ToString(AddSubtract.Constant) : AddSubtract.Variable.Abbreviation));
                        if (LoopIsEnabled || ReverseIsEnabled) {
                            Content = String.Format("{0} {1}", Content,
                            (UpperLimit.Type == NumberType.Constant ? Convert.ToString(UpperLimit.Constant) : UpperLimit.Variable.Abbreviation));
                        }
                        Content = String.Format("{0} {1}", Content,
                           (LowerLimit.Type == NumberType.Constant ? Convert.ToString(LowerLimit.Constant) : LowerLimit.Variable.Abbreviation));
                        break;
                    case SwitchWordFuncType.Increase:
                        // Increase is formatted exactly like Add, using only its own resource
                        // name.
                        Content = String.Format("{0} {1} {2} {3}",
                           StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Increase}"),
                           add,
                           (AddSubtract.Type == NumberType.Constant ? Convert.ToString(AddSubtract.Constant) : AddSubtract.Variable.Abbreviation),
                           (UpperLimit.Type == NumberType.Constant ? Convert.ToString(UpperLimit.Constant) : UpperLimit.Variable.Abbreviation));
                        if (LoopIsEnabled || ReverseIsEnabled) {
                            Content = String.Format("{0} {1}", Content, (LowerLimit.Type == NumberType.Constant ? Convert.ToString(LowerLimit.Constant) : LowerLimit.Variable.Abbreviation));
                        }
                        break;
                    case SwitchWordFuncType.Decrease:
                        // Decrease is formatted exactly like Subtract: upper limit only with Loop
                        // or Reverse, lower limit always at the end.
                        Content = String.Format("{0} {1} {2}",
                           StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Decrease}"),
                           add, (AddSubtract.Type == NumberType.Constant ? Convert.ToString(AddSubtract.Constant) : AddSubtract.Variable.Abbreviation));
                        if (LoopIsEnabled || ReverseIsEnabled) {
                            Content = String.Format("{0} {1}", Content, (UpperLimit.Type == NumberType.Constant ? Convert.ToString(UpperLimit.Constant) : UpperLimit.Variable.Abbreviation));
                        }
                        Content = String.Format("{0} {1}", Content, (LowerLimit.Type == NumberType.Constant ? Convert.ToString(LowerLimit.Constant) : LowerLimit.Variable.Abbreviation));
                        break;
                    case SwitchWordFuncType.Constant:
                        Content = String.Format("{0} {1} {2}",
                          StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Constant}"),
                          add,
                          (ConstantValue.Type == NumberType.Constant ? Convert.ToString(ConstantValue.Constant) : ConstantValue.Variable.Abbreviation));
                        break;
                    case SwitchWordFuncType.ASCII:
                        // The operand comes from ASCIIValueType: the constant text as is, or the
                        // variable's Abbreviation.
                        Content = String.Format("{0} {1} {2}",
                          StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.String}"),
                          add,
                          ((this.ASCIIValueType == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType.Constant) ? Convert.ToString(this.ASCIIConstant) : this.ASCIIVariable.Abbreviation));
                        break;
                    case SwitchWordFuncType.Bitwise:
                        // The mode label comes before the address here, unlike the other cases,
                        // and the shift count comes last.
                        Content = String.Format("{0} {1} {2} {3}",
                            StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Bitwise}"),
                            (this.BitwiseMode == SwitchBitwiseMode.Add) ?
                            StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.Add.RadioButton}") :
                            StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.Subtract.RadioButton}"),
                            add,
                            this.BitwiseDigit);
                        break;
                    case SwitchWordFuncType.Logic:
                        String logic = String.Empty;
                        // A LogicMode without a case leaves the operator label empty, so the text
                        // keeps an extra space where the label would be.
                        switch (this.LogicMode) {
                            case SwitchLogicMode.AND:
                                logic = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.AND.RadioButton}");
                                break;
                            case SwitchLogicMode.OR:
                                logic = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.OR.RadioButton}");
                                break;
                            case SwitchLogicMode.XOR:
                                logic = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.XOR.RadioButton}");
                                break;
                            case SwitchLogicMode.NOT:
                                logic = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.NOT.RadioButton}");
                                break;
                        }
                        Content = String.Format("{0} {1} {2}", 
                            StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFuncType.Logic}"), logic, add);
                        // Only non-NOT modes take a second operand: LogicConstant in uppercase hex
                        // without prefix, or the variable's Abbreviation.
                        if (this.LogicMode != SwitchLogicMode.NOT) {
                            Content = String.Format("{0} {1}", Content, (this.LogicValueType == SwitchFuncValueType.Constant) ? Convert.ToString(this.LogicConstant, 16).ToUpper() : this.LogicVariable.Abbreviation);
                        }
                        break;
                }
            }
        }


        #region Factory Methods

        /// <summary>
        /// Private so instances come only through the DataPortal factory methods, which call
        /// Child_Create or Child_Fetch.
        /// </summary>
        private SwitchWordFuncInfo() {
            /* force use of factory methods */
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="SwitchWordFuncInfo"/> child object.
        /// </summary>
        /// <returns>A reference to the created <see cref="SwitchWordFuncInfo"/> object.</returns>
        public static SwitchWordFuncInfo CreateAsChild() {
            // DataPortal.CreateChild constructs the object and runs Child_Create, which supplies
            // every default and child.
            return DataPortal.CreateChild<SwitchWordFuncInfo>();
        }

        /// <summary>
        /// Inside BypassPropertyChecks the setters store values without the usual checks, but their
        /// own SetContent calls still run and return early until all five guarded children exist.
        /// Children are created before Init because Init dereferences them. SetContent then builds
        /// the first text, and base.Child_Create runs after the bypass ends.
        /// </summary>
        protected override void Child_Create() {
            using (BypassPropertyChecks) {
                this.AddSubtract = DataInfo.CreateAsChild();
                this.UpperLimit = DataInfo.CreateAsChild();
                this.LowerLimit = DataInfo.CreateAsChild();
                // Defaults are step 1 and limits 0 to 100, so a new item satisfies the
                // lower-below-upper rule when Loop or Reverse is turned on.
                this.AddSubtract.Constant = "1";
                this.UpperLimit.Constant = "100";
                this.LowerLimit.Constant = "0";
                this.LagTime = 0.1;
                this.ExecutionTime = 0.1;
                ConstantValue = DataInfo.CreateAsChild();
                this.ConstantValue.Constant = "0";
                this.ASCIIVariable = AddressInfo.CreateAsChild();
                this.ASCIIVariable.AddressType = FenviDor.Hmi.Address.AddressType.Tag;
                this.BitwiseDigit = 1;
                // The logic constant defaults to 0xFFFF, shown as "FFFF" in the Logic text.
                this.LogicConstant = 0XFFFF;
                this.LogicVariable = AddressInfo.CreateAsChild();
                this.LogicVariable.AddressType = FenviDor.Hmi.Address.AddressType.Tag;
                this.Address = AddressInfo.CreateAsChild();
                this.Address.AddressType = FenviDor.Hmi.Address.AddressType.Tag;
                // The target address starts on the device of the HMI project returned by the
                // "GetCurrentHMIInfo" service call.
                this.Address.DeviceId = Torvoto.Core.AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]).DeviceId;
                Init();
                SetContent();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Called by Child_Fetch after all fields are loaded. Init re-subscribes to the fetched
        /// children and syncs data types, and SetContent replaces the loaded Content and
        /// ShortContent with freshly built text.
        /// </summary>
        protected override void OnFetched() {
            base.OnFetched();
            Init();
            using (BypassPropertyChecks) {
                SetContent();
            }
        }

        /// <summary>
        /// After deserialization Init runs again, attaching the change handlers to the deserialized
        /// children, and the text is rebuilt without property checks.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context) {
            base.OnDeserialized(context);
            Init();
            using (BypassPropertyChecks) {
                SetContent();
            }
        }

        /// <summary>
        /// Requires every child operand and Address to be non-null, because each is dereferenced
        /// here. It is called from Child_Create, OnFetched and OnDeserialized.
        /// </summary>
        private void Init() {
            // The data type is switched on only to set ASCII and is then switched off, so the
            // ASCII variable keeps that type.
            this.ASCIIVariable.DataTypeIsEnabled = true;
            this.ASCIIVariable.DataType = FenviDor.Hmi.DataType.ASCII;
            this.ASCIIVariable.DataTypeIsEnabled = false;
            // The ASCII variable keeps an editable word count, while Address_PropertyChanged turns
            // the target's word count off on every change.
            this.ASCIIVariable.WordCountIsEnabled =  true;
            // Target data type is editable for every function except ASCII.
            // Address_PropertyChanged re-applies the same rule each time the address changes.
            this.Address.DataTypeIsEnabled = FuncType == Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.ASCII ? false : true;
            // Each call adds a handler, and the handlers forward a child's change as a change of
            // the matching property here, rebuilding Content on the way.
            this.AddSubtract.PropertyChanged += new PropertyChangedEventHandler(AddSubtract_PropertyChanged);
            this.UpperLimit.PropertyChanged += new PropertyChangedEventHandler(this.UpperLimit_PropertyChanged);
            this.LowerLimit.PropertyChanged += new PropertyChangedEventHandler(this.LowerLimit_PropertyChanged);
            this.ConstantValue.PropertyChanged += new PropertyChangedEventHandler(ConstantValue_PropertyChanged);
            this.ASCIIVariable.PropertyChanged += new PropertyChangedEventHandler(ASCIIVariable_PropertyChanged);
            this.LogicVariable.PropertyChanged += new PropertyChangedEventHandler(LogicVariable_PropertyChanged);
            this.Address.PropertyChanged += new PropertyChangedEventHandler(this.Address_PropertyChanged);

            // Done last so the operands pick up the Address data type that is current after the
            // setup above.
            UpdateDateType();
        }

        /// <summary>
        /// Keeps variable operands in step with the target: each DataInfo variable is set to the
        /// Address case, and the Address DataType is copied into every operand in Variable mode,
        /// using the same enable-set-disable pattern as Init. Constant-mode operands are left
        /// alone, while LogicVariable gets the type whenever it is non-null, whatever
        /// LogicValueType is.
        /// </summary>
        private void UpdateDateType() {
            AddSubtract.Variable.DataTypeCase = FenviDor.Models.HMI.DataTypeCase.Address;
            UpperLimit.Variable.DataTypeCase = FenviDor.Models.HMI.DataTypeCase.Address;
            LowerLimit.Variable.DataTypeCase = FenviDor.Models.HMI.DataTypeCase.Address;
            ConstantValue.Variable.DataTypeCase = FenviDor.Models.HMI.DataTypeCase.Address;
            if (AddSubtract.Type == FenviDor.Hmi.NumberType.Variable) {
                AddSubtract.Variable.DataTypeIsEnabled = true;
                AddSubtract.Variable.DataType = this.Address.DataType;
                AddSubtract.Variable.DataTypeIsEnabled = false;
            }
            if (UpperLimit.Type == FenviDor.Hmi.NumberType.Variable) {
                UpperLimit.Variable.DataTypeIsEnabled = true;
                UpperLimit.Variable.DataType = this.Address.DataType;
                UpperLimit.Variable.DataTypeIsEnabled = false;
            }
            if (LowerLimit.Type == FenviDor.Hmi.NumberType.Variable) {
                LowerLimit.Variable.DataTypeIsEnabled = true;
                LowerLimit.Variable.DataType = this.Address.DataType;
                LowerLimit.Variable.DataTypeIsEnabled = false;
            }
            if (ConstantValue.Type == FenviDor.Hmi.NumberType.Variable) {
                ConstantValue.Variable.DataTypeIsEnabled = true;
                ConstantValue.Variable.DataType = this.Address.DataType;
                ConstantValue.Variable.DataTypeIsEnabled = false;
            }
            if (LogicVariable != null) {
                LogicVariable.DataTypeCase = FenviDor.Models.HMI.DataTypeCase.Address;
                LogicVariable.DataTypeIsEnabled = true;
                LogicVariable.DataType = this.Address.DataType;
                LogicVariable.DataTypeIsEnabled = false;
            }
        }

        /// <summary>
        /// Any address change rebuilds the text, turns the word count off and re-applies the ASCII
        /// data-type lock. A DataType change is copied to the operands. A tag or device change
        /// looks up the tag's data type in the current project and assigns the matching register's
        /// default type.
        /// </summary>
        private void Address_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.SetContent();
            this.Address.WordCountIsEnabled = false;
            this.Address.DataTypeIsEnabled = (this.FuncType != Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.ASCII);
            if (e.PropertyName == FenviDor.Models.HMI.AddressInfo.DataTypeProperty.Name) {
                this.UpdateDateType();
            } else if (e.PropertyName == FenviDor.Models.HMI.AddressInfo.TagNameProperty.Name ||
                e.PropertyName == FenviDor.Models.HMI.AddressInfo.DeviceIdProperty.Name) {
                // Returns without raising AddressProperty when no project is open. The two returns
                // below also skip that final notification when the device or register cannot be
                // found.
                var studioProject = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject?.Services;
                if (studioProject == null) return;
                // Address.DeviceId is matched against the core infos' Id, and that entry's own
                // DeviceId is what the tag library and register lookups use.
                var tagDeviceId = studioProject.DeviceService.GetDeviceCoreInfos().FirstOrDefault(t => t.Id == this.Address.DeviceId)?.DeviceId;
                if (!tagDeviceId.HasValue) {
                    return;
                }

                if (studioProject.DeviceTagLibraryService.IsTagDevice(tagDeviceId.Value)) {
                    // The register whose Name equals the tag's data type name supplies
                    // DefaultDataType. Assigning it to Address.DataType can raise this handler
                    // again, and that call takes the DataType branch and updates the operands.
                    var tagDataType = studioProject.DeviceTagLibraryService.GetDataType(this.Address.TagName, tagDeviceId.Value);
                    var regInfo = studioProject.DeviceService
                        .GetRegInfosByDeviceId(tagDeviceId.Value)
                        .FirstOrDefault(t => t.Name.Equals(tagDataType));
                    if (regInfo == null) {
                        return;
                    } else {
                        this.Address.DataType = regInfo.DefaultDataType;
                    }
                }
            }
            // Forwards the inner change as a change of Address so listeners on this object see it.
            OnPropertyChanged(AddressProperty);
        }

        /// <summary>
        /// Rebuilds the text, gives a variable step the target's data type, and then reports
        /// AddSubtract as changed on this object.
        /// </summary>
        private void AddSubtract_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.SetContent();
            if (AddSubtract.Type == FenviDor.Hmi.NumberType.Variable) {
                AddSubtract.Variable.DataTypeIsEnabled = true;
                AddSubtract.Variable.DataType = this.Address.DataType;
                AddSubtract.Variable.DataTypeIsEnabled = false;
            }
            OnPropertyChanged(AddSubtractProperty);
        }

        /// <summary>
        /// Besides syncing the data type, this re-checks the upper rule with notification and also
        /// re-checks the lower rule, since the two compare each other. With lower 0, moving upper
        /// from 100 to 0 flags both fields, and moving it to 50 clears both.
        /// </summary>
        private void UpperLimit_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.SetContent();
            if (UpperLimit.Type == FenviDor.Hmi.NumberType.Variable) {
                UpperLimit.Variable.DataTypeIsEnabled = true;
                UpperLimit.Variable.DataType = this.Address.DataType;
                UpperLimit.Variable.DataTypeIsEnabled = false;
            }
            this.CheckRulesAndNotifyChanged(UpperLimitProperty);
            this.BusinessRules.CheckRules(LowerLimitProperty);
        }

        /// <summary>
        /// Mirror of the upper handler: the lower limit's own rule is checked with notification and
        /// the upper rule is checked again so the paired error stays consistent.
        /// </summary>
        private void LowerLimit_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.SetContent();
            if (LowerLimit.Type == FenviDor.Hmi.NumberType.Variable) {
                LowerLimit.Variable.DataTypeIsEnabled = true;
                LowerLimit.Variable.DataType = this.Address.DataType;
                LowerLimit.Variable.DataTypeIsEnabled = false;
            }
            this.CheckRulesAndNotifyChanged(LowerLimitProperty);
            this.BusinessRules.CheckRules(UpperLimitProperty);
        }

        /// <summary>
        /// Same pattern as the step handler, for the constant-assignment operand.
        /// </summary>
        private void ConstantValue_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.SetContent();
            if (ConstantValue.Type == FenviDor.Hmi.NumberType.Variable) {
                ConstantValue.Variable.DataTypeIsEnabled = true;
                ConstantValue.Variable.DataType = this.Address.DataType;
                ConstantValue.Variable.DataTypeIsEnabled = false;
            }
            OnPropertyChanged(ConstantValueProperty);
        }

        /// <summary>
        /// The rule is checked before the text is rebuilt. The data type is not synced here because
        /// Init fixes the ASCII variable's type.
        /// </summary>
        private void ASCIIVariable_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.BusinessRules.CheckRules(ASCIIVariableProperty);
            this.SetContent();
            OnPropertyChanged(ASCIIVariableProperty);
        }

        /// <summary>
        /// Checks the rule, rebuilds the text and then always copies the target's data type into
        /// the logic variable, not only in variable mode.
        /// </summary>
        void LogicVariable_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.BusinessRules.CheckRules(LogicVariableProperty);
            this.SetContent();
            if (LogicVariable != null) {
                LogicVariable.DataTypeIsEnabled = true;
                LogicVariable.DataType = this.Address.DataType;
                LogicVariable.DataTypeIsEnabled = false;
            }
            OnPropertyChanged(LogicVariableProperty);
        }
        #endregion Factory Methods

        /// <summary>
        /// AddSubtract counts toward validity only for add, subtract, increase and decrease, and
        /// ConstantValue only for ConstantAssignment. For every other function type they are ignored.
        /// </summary>
        public override bool IsValid {
            // AddSubtract and ConstantValue count only for the function types listed in the
            // switch, and the loop below skips both. Every other registered field with data
            // contributes its own IsValid, including the limits and addresses even when
            // IsPropertyEffective reports them as unused. For example, Logic with an invalid step
            // is still valid.
            get {
                bool isValid = true;
                switch (this.FuncType) {
                    case Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Add:
                    case Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Subtract:
                    case Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Increase:
                    case Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Decrease:
                        isValid = this.AddSubtract.IsValid;
                        break;
                    case Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Constant:
                        isValid = this.ConstantValue.IsValid;
                        break;
                }
                foreach (var item in this.FieldManager.GetRegisteredProperties()) {
                    if (item.Name != AddSubtractProperty.Name && item.Name != ConstantValueProperty.Name) {
                        var obj = this.FieldManager.GetFieldData(item);
                        if (obj != null) {
                            isValid = isValid && obj.IsValid;
                        }
                    }
                }
                // IsSelfValid adds the results of the rules on this object itself, such as the
                // ASCII, logic and limit lambda rules.
                return this.IsSelfValid && isValid;
            }
        }

        /// <summary>
        /// These explicit implementations expose the concrete children through the
        /// ISwitchWordFuncModel interface types, without a second copy of the state.
        /// </summary>
        IWritableAddress ISwitchWordFuncModel.ASCIIVariable {
            get {
                return this.ASCIIVariable;
            }
        }

        Hmi.Data.IDataModel ISwitchWordFuncModel.AddSubtract {
            get {
                return this.AddSubtract;
            }
        }

        Hmi.Data.IDataModel ISwitchWordFuncModel.UpperLimit {
            get {
                return this.UpperLimit;
            }
        }

        Hmi.Data.IDataModel ISwitchWordFuncModel.LowerLimit {
            get {
                return this.LowerLimit;
            }
        }

        Hmi.Data.IDataModel ISwitchWordFuncModel.ConstantValue {
            get {
                return this.ConstantValue;
            }
        }

        IWritableAddress ISwitchWordFuncModel.LogicVariable {
            get {
                return this.LogicVariable;
            }
        }

        IWritableAddress ISwitchWordFuncModel.Address {
            get {
                return this.Address;
            }
        }

        /// <summary>
        /// Registers the reference-bearing children together with the properties that gate them.
        /// Address is listed without conditions; the ASCII and logic variables depend on FuncType
        /// and their value type, and the DataInfo operands depend on FuncType, plus Loop and
        /// Reverse for the limits. These gates match the conditions checked in IsPropertyEffective.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations) {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ASCIIVariableProperty, new IPropertyInfo[] { FuncTypeProperty, ASCIIValueTypeProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(LogicVariableProperty, new IPropertyInfo[] { FuncTypeProperty, LogicValueTypeProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ConstantValueProperty, FuncTypeProperty, null));
            referenceRelations.Add(new ReferenceRelationInfo(AddSubtractProperty, FuncTypeProperty, null));
            referenceRelations.Add(new ReferenceRelationInfo(UpperLimitProperty, new IPropertyInfo[] { FuncTypeProperty, LoopIsEnabledProperty, ReverseIsEnabledProperty, }, null));
            referenceRelations.Add(new ReferenceRelationInfo(LowerLimitProperty, new IPropertyInfo[] { FuncTypeProperty, ReverseIsEnabledProperty, LoopIsEnabledProperty }, null));
        }

        /// <summary>
        /// Decides per property whether it matters for the current configuration, and falls back to
        /// the base class for any other property. For example, Subtract with Loop and Reverse off
        /// reports UpperLimit as not effective and LowerLimit as effective.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property) {
            if (property == ASCIIVariableProperty) {
                return this.FuncType == SwitchWordFuncType.ASCII && this.ASCIIValueType == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType.Variable;
            }
            if (property == LogicVariableProperty) {
                return this.FuncType == SwitchWordFuncType.Logic && this.LogicValueType == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType.Variable;
            }
            if (property == AddressProperty) {
                return true;
            }
            if (property == ConstantValueProperty) {
                return this.FuncType == SwitchWordFuncType.Constant;
            }
            if (property == AddSubtractProperty) {
                return this.FuncType == SwitchWordFuncType.Add
                    || this.FuncType == SwitchWordFuncType.Subtract
                    || this.FuncType == SwitchWordFuncType.Increase
                    || this.FuncType == SwitchWordFuncType.Decrease;
            }
            if (property == UpperLimitProperty) {
                if (this.FuncType == SwitchWordFuncType.Add || this.FuncType == SwitchWordFuncType.Increase) {
                    return true;
                }
                return (this.FuncType == SwitchWordFuncType.Subtract || this.FuncType == SwitchWordFuncType.Decrease) && (this.LoopIsEnabled || this.ReverseIsEnabled);
            }

            if (property == LowerLimitProperty) {
                if (this.FuncType == SwitchWordFuncType.Subtract || this.FuncType == SwitchWordFuncType.Decrease) {
                    return true;
                }
                return (this.FuncType == SwitchWordFuncType.Add || this.FuncType == SwitchWordFuncType.Increase) && (this.ReverseIsEnabled || this.LoopIsEnabled);
            }
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// After the base clone, the clone's Address rebuilds its register list. Direct addresses
        /// pass the inverse of UseByteReference, and tag addresses pass false. Word counts are then
        /// rebuilt from the clone's data type and register address width.
        /// </summary>
        protected override object GetClone() {
            var clone = base.GetClone() as SwitchWordFuncInfo;

            if (clone.Address.AddressType == AddressType.Direct) {
                FenviDor.Models.HMI.AddressInfo.RefreshRegisters(clone.Address.DeviceInfo, clone.Address.SpecifiedRegisterId, clone.Address.RegisterCollection, !clone.Address.UseByteReference);
            } else if (clone.Address.AddressType == AddressType.Tag) { //调用RefreshRegisters方法但不改变寄存器
                FenviDor.Models.HMI.AddressInfo.RefreshRegisters(clone.Address.DeviceInfo, clone.Address.SpecifiedRegisterId, clone.Address.RegisterCollection, false);
            }
            FenviDor.Models.HMI.AddressInfo.RefreshWordCounts(clone.Address.WordCountCollection, clone.Address.DataType, clone.Address.RegInfo.AddressWidth);
            return clone;
        }

        /// <summary>
        /// DataPortal.FetchChild creates the object and runs Child_Fetch with the given dto.
        /// </summary>
        public static SwitchWordFuncInfo FetchAsChild(SwitchWordFuncInfoDto switchWordFuncInfoDto) {
            return DataPortal.FetchChild<SwitchWordFuncInfo>(switchWordFuncInfoDto);
        }

        /// <summary>
        /// Copies scalars in dto order under BypassPropertyChecks and replaces a child only when
        /// the dto carries one. Setter SetContent calls return early until the five guarded
        /// children exist. After the block, base.Child_Fetch and OnFetched run, and the Address
        /// rules are checked so address errors show right after loading.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(SwitchWordFuncInfoDto switchWordFuncInfoDto) {
            if (switchWordFuncInfoDto == null)
                throw new ArgumentNullException("switchWordFuncInfoDto");

            using (BypassPropertyChecks) {
                Action = Hmi.Components.Parts.SwitchPart.SwitchActionTypeExtension.FromDto(switchWordFuncInfoDto.Action);
                Content = switchWordFuncInfoDto.Content;
                FuncType = Hmi.Components.Parts.SwitchPart.SwitchWordFuncTypeExtension.FromDto(switchWordFuncInfoDto.FuncType);
                LoopIsEnabled = switchWordFuncInfoDto.LoopIsEnabled;
                ReverseIsEnabled = switchWordFuncInfoDto.ReverseIsEnabled;
                ImmediatelyAfterAction = switchWordFuncInfoDto.ImmediatelyAfterAction;
                if (switchWordFuncInfoDto.AddSubtract != null) {
                    AddSubtract = DataInfo.FetchAsChild(switchWordFuncInfoDto.AddSubtract);
                }
                if (switchWordFuncInfoDto.UpperLimit != null) {
                    UpperLimit = DataInfo.FetchAsChild(switchWordFuncInfoDto.UpperLimit);
                }
                if (switchWordFuncInfoDto.LowerLimit != null) {
                    LowerLimit = DataInfo.FetchAsChild(switchWordFuncInfoDto.LowerLimit);
                }
                LagTime = switchWordFuncInfoDto.LagTime;
                ExecutionTime = switchWordFuncInfoDto.ExecutionTime;
                if (switchWordFuncInfoDto.ConstantValue != null) {
                    ConstantValue = DataInfo.FetchAsChild(switchWordFuncInfoDto.ConstantValue);
                }
                ASCIIValueType = Hmi.Components.Parts.SwitchPart.SwitchFuncValueTypeExtension.FromDto(switchWordFuncInfoDto.ASCIIValueType);
                ASCIIConstant = switchWordFuncInfoDto.ASCIIConstant;
                if (switchWordFuncInfoDto.ASCIIVariable != null) {
                    ASCIIVariable = AddressInfo.FetchAsChild(switchWordFuncInfoDto.ASCIIVariable);
                }
                IsUincode = switchWordFuncInfoDto.IsUincode;
                IsExChangeHLByte = switchWordFuncInfoDto.IsExChangeHLByte;
                BitwiseMode = Hmi.Components.Parts.SwitchPart.SwitchBitwiseModeExtension.FromDto(switchWordFuncInfoDto.BitwiseMode);
                BitwiseDigit = switchWordFuncInfoDto.BitwiseDigit;
                LogicMode = Hmi.Components.Parts.SwitchPart.SwitchLogicModeExtension.FromDto(switchWordFuncInfoDto.LogicMode);
                LogicValueType = Hmi.Components.Parts.SwitchPart.SwitchFuncValueTypeExtension.FromDto(switchWordFuncInfoDto.LogicValueType);
                LogicConstant = switchWordFuncInfoDto.LogicConstant;
                if (switchWordFuncInfoDto.LogicVariable != null) {
                    LogicVariable = AddressInfo.FetchAsChild(switchWordFuncInfoDto.LogicVariable);
                }
                if (switchWordFuncInfoDto.Address != null) {
                    Address = AddressInfo.FetchAsChild(switchWordFuncInfoDto.Address);
                }
                ShortContent = switchWordFuncInfoDto.ShortContent;
            }
            base.Child_Fetch(switchWordFuncInfoDto);
            this.OnFetched();
            this.BusinessRules.CheckRules(AddressProperty);
        }

        /// <summary>
        /// Writes every stored field into the given dto. A nested dto is created only when it is
        /// missing, so an existing one is filled in place. A null child is skipped and leaves the
        /// dto's nested value as it was. Function is not written, and base.Save runs last.
        /// </summary>
        public void Save(SwitchWordFuncInfoDto switchWordFuncInfoDto) {
            if (switchWordFuncInfoDto == null)
                throw new ArgumentNullException("switchWordFuncInfoDto");

            switchWordFuncInfoDto.Action = Hmi.Components.Parts.SwitchPart.SwitchActionTypeExtension.ToDto(Action);
            switchWordFuncInfoDto.Content = Content;
            switchWordFuncInfoDto.FuncType = Hmi.Components.Parts.SwitchPart.SwitchWordFuncTypeExtension.ToDto(FuncType);
            switchWordFuncInfoDto.LoopIsEnabled = LoopIsEnabled;
            switchWordFuncInfoDto.ReverseIsEnabled = ReverseIsEnabled;
            switchWordFuncInfoDto.ImmediatelyAfterAction = ImmediatelyAfterAction;
            if (AddSubtract != null) {
                if (switchWordFuncInfoDto.AddSubtract == null) {
                    switchWordFuncInfoDto.AddSubtract = new Models.HMI.DataInfoDto();
                }
                this.AddSubtract.Save(switchWordFuncInfoDto.AddSubtract);
            }
            if (UpperLimit != null) {
                if (switchWordFuncInfoDto.UpperLimit == null) {
                    switchWordFuncInfoDto.UpperLimit = new Models.HMI.DataInfoDto();
                }
                this.UpperLimit.Save(switchWordFuncInfoDto.UpperLimit);
            }
            if (LowerLimit != null) {
                if (switchWordFuncInfoDto.LowerLimit == null) {
                    switchWordFuncInfoDto.LowerLimit = new Models.HMI.DataInfoDto();
                }
                this.LowerLimit.Save(switchWordFuncInfoDto.LowerLimit);
            }
            switchWordFuncInfoDto.LagTime = LagTime;
            switchWordFuncInfoDto.ExecutionTime = ExecutionTime;
            if (ConstantValue != null) {
                if (switchWordFuncInfoDto.ConstantValue == null) {
                    switchWordFuncInfoDto.ConstantValue = new Models.HMI.DataInfoDto();
                }
                this.ConstantValue.Save(switchWordFuncInfoDto.ConstantValue);
            }
            switchWordFuncInfoDto.ASCIIValueType = Hmi.Components.Parts.SwitchPart.SwitchFuncValueTypeExtension.ToDto(ASCIIValueType);
            switchWordFuncInfoDto.ASCIIConstant = ASCIIConstant;
            if (ASCIIVariable != null) {
                if (switchWordFuncInfoDto.ASCIIVariable == null) {
                    switchWordFuncInfoDto.ASCIIVariable = new Models.HMI.AddressInfoDto();
                }
                this.ASCIIVariable.Save(switchWordFuncInfoDto.ASCIIVariable);
            }
            switchWordFuncInfoDto.IsUincode = IsUincode;
            switchWordFuncInfoDto.IsExChangeHLByte = IsExChangeHLByte;
            switchWordFuncInfoDto.BitwiseMode = Hmi.Components.Parts.SwitchPart.SwitchBitwiseModeExtension.ToDto(BitwiseMode);
            switchWordFuncInfoDto.BitwiseDigit = BitwiseDigit;
            switchWordFuncInfoDto.LogicMode = Hmi.Components.Parts.SwitchPart.SwitchLogicModeExtension.ToDto(LogicMode);
            switchWordFuncInfoDto.LogicValueType = Hmi.Components.Parts.SwitchPart.SwitchFuncValueTypeExtension.ToDto(LogicValueType);
            switchWordFuncInfoDto.LogicConstant = LogicConstant;
            if (LogicVariable != null) {
                if (switchWordFuncInfoDto.LogicVariable == null) {
                    switchWordFuncInfoDto.LogicVariable = new Models.HMI.AddressInfoDto();
                }
                this.LogicVariable.Save(switchWordFuncInfoDto.LogicVariable);
            }
            if (Address != null) {
                if (switchWordFuncInfoDto.Address == null) {
                    switchWordFuncInfoDto.Address = new Models.HMI.AddressInfoDto();
                }
                this.Address.Save(switchWordFuncInfoDto.Address);
            }
            switchWordFuncInfoDto.ShortContent = ShortContent;
            base.Save(switchWordFuncInfoDto);
        }
    }

}
