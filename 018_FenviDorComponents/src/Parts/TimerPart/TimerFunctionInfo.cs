/*
 * Holds the settings of one timer action as a CSLA child object. The action can run a macro, play
 * audio, or write a bit or word address; a word write works in Constant, Add or Minus mode, each
 * with its own value children. Instances come from CreateAsChild, which fills constant defaults,
 * or from FetchAsChild, which loads from a TimerFunctionInfoDto only the parts the chosen mode
 * uses; Save writes back under the same conditions. After create, fetch or deserialization, Init
 * attaches handlers to the four limit children so that editing a limit reruns the range checks.
 * Rules require at least one action, and once the object is referenced they also require an
 * existing macro and audio; after the limit handlers register them, range rules reject a constant
 * Word-mode maximum below its minimum. IsValid ignores whichever address the current target does
 * not use.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Models.HMI;
using FenviDor.Model;
using FenviDor.Reference;
using FenviDor.Hmi;
using System.ComponentModel;
using System.Runtime.Serialization;
using ICSharpCode.Core;
using Torvoto;

namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// 定时器-功能信息
    /// </summary>
    [Serializable]
    public class TimerFunctionInfo
        : XmlModelBase<TimerFunctionInfo>, ITimerFunctionModel
    {
        /// <summary>
        /// 运行宏
        /// </summary>
        public static readonly PropertyInfo<bool> RunMacroProperty = RegisterProperty<bool>(a => a.RunMacro);
        /// <summary>
        /// 运行宏
        /// </summary>
        public bool RunMacro
        {
            get { return GetProperty(RunMacroProperty); }
            set
            {
                SetProperty(RunMacroProperty, value);
                // The MacroSetting rule only reports a missing or unknown macro while RunMacro is
                // true, so that rule is rechecked and its change notice raised as soon as the flag
                // changes. This is in addition to the Dependency link registered in
                // AddBusinessRules.
                CheckRulesAndNotifyChanged(MacroSettingProperty);
            }
        }
 
        /// <summary>
        /// 宏设置
        /// </summary>
        public static readonly PropertyInfo<Guid> MacroSettingProperty = RegisterProperty<Guid>(a => a.MacroSetting);
        /// <summary>
        /// 宏设置
        /// </summary>
        public Guid MacroSetting
        {
            get { return GetProperty(MacroSettingProperty); }
            // Only meaningful while RunMacro is true. Save writes it and Child_Fetch reads it only
            // in that case, so a fetched object with RunMacro off keeps the default value here.
            set { SetProperty(MacroSettingProperty, value); }
        }

        /// <summary>
        /// 状态设置
        /// </summary>
        public static readonly PropertyInfo<bool> StatusSettingProperty = RegisterProperty<bool>(a => a.StatusSetting);
        /// <summary>
        /// 状态设置
        /// </summary>
        public bool StatusSetting
        {
            get { return GetProperty(StatusSettingProperty); }
            // Switches address writing on or off. Through the Dependency rules, a change reruns
            // the rules of SettingBitAndWord, TimerFunctionSetting and all seven value children.
            // IsPropertyEffective and IsValid ignore both addresses while it is false.
            set { SetProperty(StatusSettingProperty, value); }
        }

        /// <summary>
        /// 设置位字
        /// </summary>
        public static readonly PropertyInfo<SettingBitAndWordType> SettingBitAndWordProperty = RegisterProperty<SettingBitAndWordType>(a => a.SettingBitAndWord);
        /// <summary>
        /// 设置位字
        /// </summary>
        public SettingBitAndWordType SettingBitAndWord
        {
            get { return GetProperty(SettingBitAndWordProperty); }
            // Chooses which side is in use: BitSetting selects BitAddress and SettingWay, while
            // WordSetting selects WordAddress, the function mode and the value children. Fetch,
            // Save, IsValid and IsPropertyEffective all branch on it.
            set { SetProperty(SettingBitAndWordProperty, value); }
        }

        /// <summary>
        /// 设置方式
        /// </summary>
        public static readonly PropertyInfo<SettingWayType> SettingWayProperty = RegisterProperty<SettingWayType>(a => a.SettingWay);
        /// <summary>
        /// 设置方式
        /// </summary>
        public SettingWayType SettingWay
        {
            get { return GetProperty(SettingWayProperty); }
            // Stored in and loaded from the DTO only when StatusSetting is on and the target is a
            // Bit.
            set { SetProperty(SettingWayProperty, value); }
        }

        /// <summary>
        /// 位信息
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BitAddressProperty = RegisterProperty<AddressInfo>(c => c.BitAddress, RelationshipTypes.Child);
        /// <summary>
        /// 位信息
        /// </summary>
        public AddressInfo BitAddress
        {
            get { return GetProperty(BitAddressProperty); }
            // Address children are not watched through PropertyChanged. Their edits reach this
            // object as ChildChanged events, and those rerun the address rules.
            set { SetProperty(BitAddressProperty, value); }
        }

        /// <summary>
        /// 字信息
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WordAddressProperty = RegisterProperty<AddressInfo>(c => c.WordAddress, RelationshipTypes.Child);
        /// <summary>
        /// 字信息
        /// </summary>
        public AddressInfo WordAddress
        {
            get { return GetProperty(WordAddressProperty); }
            set { SetProperty(WordAddressProperty, value); }
        }

        /// <summary>
        /// 置值
        /// </summary>
        public static readonly PropertyInfo<DataInfo> SettingValueProperty = RegisterProperty<DataInfo>(c => c.SettingValue, RelationshipTypes.Child);
        /// <summary>
        /// 置值
        /// </summary>
        public DataInfo SettingValue
        {
            get { return GetProperty(SettingValueProperty); }
            // The seven value children have private setters and are only replaced in Child_Create
            // and Child_Fetch, both before Init subscribes to the limit children. Replacing a
            // limit child anywhere else would leave the range handlers attached to the old
            // instance.
            private set { SetProperty(SettingValueProperty, value); }
        }

        /// <summary>
        /// 加减值
        /// </summary>
        public static readonly PropertyInfo<DataInfo> SubtractionValueProperty = RegisterProperty<DataInfo>(c => c.SubtractionValue, RelationshipTypes.Child);
        /// <summary>
        /// 加减值
        /// </summary>
        public DataInfo SubtractionValue
        {
            get { return GetProperty(SubtractionValueProperty); }
            private set { SetProperty(SubtractionValueProperty, value); }
        }

        /// <summary>
        /// 减加值
        /// </summary>
        public static readonly PropertyInfo<DataInfo> MinusSubtractionValueProperty = RegisterProperty<DataInfo>(c => c.MinusSubtractionValue, RelationshipTypes.Child);
        /// <summary>
        /// 减加值
        /// </summary>
        public DataInfo MinusSubtractionValue
        {
            get { return GetProperty(MinusSubtractionValueProperty); }
            private set { SetProperty(MinusSubtractionValueProperty, value); }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        public static readonly PropertyInfo<DataInfo> MaxValueProperty = RegisterProperty<DataInfo>(c => c.MaxValue, RelationshipTypes.Child);
        /// <summary>
        /// 最大值
        /// </summary>
        public DataInfo MaxValue
        {
            get { return GetProperty(MaxValueProperty); }
            private set { SetProperty(MaxValueProperty, value); }
        }

        /// <summary>
        /// 减加最大值
        /// </summary>
        public static readonly PropertyInfo<DataInfo> MinusMaxValueProperty = RegisterProperty<DataInfo>(c => c.MinusMaxValue, RelationshipTypes.Child);
        /// <summary>
        /// 减加最大值
        /// </summary>
        public DataInfo MinusMaxValue
        {
            get { return GetProperty(MinusMaxValueProperty); }
            private set { SetProperty(MinusMaxValueProperty, value); }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        public static readonly PropertyInfo<DataInfo> MinValueProperty = RegisterProperty<DataInfo>(c => c.MinValue, RelationshipTypes.Child);
        /// <summary>
        /// 最小值
        /// </summary>
        public DataInfo MinValue
        {
            get { return GetProperty(MinValueProperty); }
            private set { SetProperty(MinValueProperty, value); }
        }

        /// <summary>
        /// 减加最小值
        /// </summary>
        public static readonly PropertyInfo<DataInfo> MinusMinValueProperty = RegisterProperty<DataInfo>(c => c.MinusMinValue, RelationshipTypes.Child);
        /// <summary>
        /// 减加最小值
        /// </summary>
        public DataInfo MinusMinValue
        {
            get { return GetProperty(MinusMinValueProperty); }
            private set { SetProperty(MinusMinValueProperty, value); }
        }

        /// <summary>
        /// 定时器功能类型
        /// </summary>
        public static readonly PropertyInfo<TimerFunctionSettingType> TimerFunctionSettingProperty =
            RegisterProperty<TimerFunctionSettingType>(a => a.TimerFunctionSetting);
        /// <summary>
        /// 定时器功能类型
        /// </summary>
        public TimerFunctionSettingType TimerFunctionSetting
        {
            get { return GetProperty(TimerFunctionSettingProperty); }
            // Selects which value children a Word write uses. Constant uses SettingValue, Add uses
            // SubtractionValue, MaxValue and MinValue, and Minus uses the three Minus children.
            // Fetch and Save move only the children of the selected mode, and a range rule can
            // only report an error in its matching mode.
            set { SetProperty(TimerFunctionSettingProperty, value); }
        }

        /// <summary>
        /// This flag and the other three circular and reverse flags are copied to and from the DTO
        /// only when StatusSetting is on with a Word target.
        /// </summary>
        public static readonly PropertyInfo<bool> EnableCircularProperty =
            RegisterProperty<bool>(a => a.EnableCircular);
        /// <summary>
        /// 加值时启用循环
        /// </summary>
        public bool EnableCircular
        {
            get { return GetProperty(EnableCircularProperty); }
            set { SetProperty(EnableCircularProperty, value); }
        }

        /// <summary>
        /// Read and written together with EnableCircular; no rule in this class checks it.
        /// </summary>
        public static readonly PropertyInfo<bool> EnableReverseProperty =
            RegisterProperty<bool>(a => a.EnableReverse);
        /// <summary>
        /// 加值时启用反向
        /// </summary>
        public bool EnableReverse
        {
            get { return GetProperty(EnableReverseProperty); }
            set { SetProperty(EnableReverseProperty, value); }
        }

        /// <summary>
        /// Minus-mode counterpart of EnableCircular. It is saved and loaded under the same
        /// Word-target condition, whatever the function mode.
        /// </summary>
        public static readonly PropertyInfo<bool> MinusEnableCircularProperty =
            RegisterProperty<bool>(a => a.MinusEnableCircular);
        /// <summary>
        /// 减值时启用循环
        /// </summary>
        public bool MinusEnableCircular
        {
            get { return GetProperty(MinusEnableCircularProperty); }
            set { SetProperty(MinusEnableCircularProperty, value); }
        }

        /// <summary>
        /// Minus-mode counterpart of EnableReverse. Like the other three flags, Child_Fetch skips
        /// it when the target is not a Word, so it keeps its default false.
        /// </summary>
        public static readonly PropertyInfo<bool> MinusEnableReverseProperty =
            RegisterProperty<bool>(a => a.MinusEnableReverse);
        /// <summary>
        /// 减值时启用反向
        /// </summary>
        public bool MinusEnableReverse
        {
            get { return GetProperty(MinusEnableReverseProperty); }
            set { SetProperty(MinusEnableReverseProperty, value); }
        }

        /// <summary>
        /// 音频播报
        /// </summary>
        public static readonly PropertyInfo<bool> IsAudioPlayProperty =
            RegisterProperty<bool>(a => a.IsAudioPlay);
        /// <summary>
        /// 音频播报
        /// </summary>
        public bool IsAudioPlay
        {
            get { return GetProperty(IsAudioPlayProperty); }
            // Dependency rules rerun the AudioID rule and the StatusSetting rule when this
            // changes. Toggling audio can therefore both add the missing-audio error and clear the
            // no-action error.
            set { SetProperty(IsAudioPlayProperty, value); }
        }
        /// <summary>
        /// 音频Id
        /// </summary>
        public static readonly PropertyInfo<Guid> AudioIDProperty =
            RegisterProperty<Guid>(a => a.AudioID);
        /// <summary>
        /// 音频Id
        /// </summary>
        public Guid AudioID
        {
            get { return GetProperty(AudioIDProperty); }
            set
            {
                // AudioID is only written to and read from the DTO while IsAudioPlay is true. The
                // audio rule checks it only then, and only once the object is referenced.
                SetProperty(AudioIDProperty, value);
            }
        }

        #region 构造函数

        /// <summary>
        /// 只能自身创建
        /// </summary>
        private TimerFunctionInfo()
        {
        }
        /// <summary>
        /// 作为子对象创建
        /// </summary>
        /// <returns></returns>
        public static TimerFunctionInfo CreateAsChild()
        {
            // Goes through the CSLA data portal, which builds the object with the private
            // constructor and runs Child_Create.
            return DataPortal.CreateChild<TimerFunctionInfo>();
        }
        /// <summary>
        /// 创建新实例执行
        /// </summary>
        protected override void Child_Create()
        {
            // Bypassing property checks lets the defaults be assigned without running rules or
            // raising change notices for each assignment.
            using (BypassPropertyChecks)
            {
                // Each address child is given its kind up front. Child_Fetch forces the Bit kind
                // again on the bit address it loads or creates.
                BitAddress = AddressInfo.CreateAsChild();
                BitAddress.AddressType = AddressType.Bit;
                WordAddress = AddressInfo.CreateAsChild();
                WordAddress.AddressType = AddressType.Word;
                SettingValue = DataInfo.CreateAsChild();
                // Defaults: set value 0, step 1 for both modes, and limits 0 to 100 for both
                // modes, all constants.
                SettingValue.Type = NumberType.Constant;
                SettingValue.Constant = "0";
                SubtractionValue = DataInfo.CreateAsChild();
                SubtractionValue.Type = NumberType.Constant;
                SubtractionValue.Constant = "1";
                MinusSubtractionValue = DataInfo.CreateAsChild();
                MinusSubtractionValue.Constant = "1";
                MinusSubtractionValue.Type = NumberType.Constant;
                MinValue = DataInfo.CreateAsChild();
                MinValue.Type = NumberType.Constant;
                MinValue.Constant = "0";
                MinusMinValue = DataInfo.CreateAsChild();
                MinusMinValue.Type = NumberType.Constant;
                MinusMinValue.Constant = "0";
                MaxValue = DataInfo.CreateAsChild();
                MaxValue.Type = NumberType.Constant;
                MaxValue.Constant = "100";
                MinusMaxValue = DataInfo.CreateAsChild();
                MinusMaxValue.Type = NumberType.Constant;
                MinusMaxValue.Constant = "100";
                // Init must run after all four limit children exist, because it subscribes to the
                // instances held at this moment.
                Init();
            }
            base.Child_Create();
        }
        protected override void OnFetched()
        {
            base.OnFetched();
            // Fetched objects get the same handlers as created ones. Child_Fetch calls this after
            // it has assigned every child.
            Init();
        }
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // Attaches the handlers again on an instance rebuilt by deserialization, after the
            // base class has restored its state.
            Init();
        }

        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // The macro and audio rules skip their checks while the object is not referenced, so
            // both are rerun here once a project context is present.
            BusinessRules.CheckRules(MacroSettingProperty);
            BusinessRules.CheckRules(AudioIDProperty);
        }

        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            // Rerun on detach. Both rules now return without checking, so earlier missing or
            // unknown macro and audio results are dropped.
            BusinessRules.CheckRules(MacroSettingProperty);
            BusinessRules.CheckRules(AudioIDProperty);
        }

        #endregion

        #region 业务逻辑

        void Init()
        {
            // ChildChanged rechecks both addresses, and the four PropertyChanged handlers rerun
            // the min/max comparison. The value and step children get no handlers.
            this.ChildChanged += TimerFunctionInfo_ChildChanged;
            MinValue.PropertyChanged += MinValue_PropertyChanged;
            MaxValue.PropertyChanged += MaxValue_PropertyChanged;
            MinusMinValue.PropertyChanged += MinusMinValue_PropertyChanged;
            MinusMaxValue.PropertyChanged += MinusMaxValue_PropertyChanged;
        }

        void MinusMaxValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            double maxNumber;
            // double.TryParse uses the current culture and leaves 0 on failure, so an empty or
            // non-numeric constant counts as 0. Example: MinusMaxValue "abc" and MinusMinValue "0"
            // give 0 <= 0, so the rule is registered, yet its strict test 0 < 0 reports nothing.
            double.TryParse(MinusMaxValue.Constant, out maxNumber);
            double minNumber;
            double.TryParse(MinusMinValue.Constant, out minNumber);
            // The comparison reads the Constant strings even when a limit's Type is not Constant.
            // The rule itself then decides whether the type matters.
            if (maxNumber <= minNumber)
            {
                // Registers the maximum-versus-minimum rule for MinusMaxValue. The rule itself
                // raises an error only when max < min strictly and the timer writes a Word in
                // Subtration mode with a constant maximum.
                AddMinusMaxValueConstant();
            }
            // Both ends are rechecked whatever the comparison gives, so a rule already registered
            // on either end can add or clear its error after each edit.
            CheckRulesAndNotifyChanged(MinusMaxValueProperty);
            CheckRulesAndNotifyChanged(MinusMinValueProperty);
        }

        void MinusMinValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            double maxNumber;
            double.TryParse(MinusMaxValue.Constant, out maxNumber);
            double minNumber;
            double.TryParse(MinusMinValue.Constant, out minNumber);
            if(maxNumber <= minNumber)
            {
                // Same check as the maximum handler, but the rule registered is the one on
                // MinusMinValue, so the error is attached to the limit just edited.
                AddMinusMinValueConstant();
            }
            CheckRulesAndNotifyChanged(MinusMaxValueProperty);
            CheckRulesAndNotifyChanged(MinusMinValueProperty);
        }

        void MaxValue_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            double maxNumber;
            double.TryParse(MaxValue.Constant, out maxNumber);
            double minNumber;
            double.TryParse(MinValue.Constant, out minNumber);
            if (maxNumber <= minNumber)
            {
                // Example: MaxValue "10" and MinValue "20" give 10 <= 20, so the MaxValue rule is
                // registered. With StatusSetting on, a Word target, Add mode and a constant
                // maximum, it reports an error because 10 < 20. Equal values "50" and "50"
                // register the rule but pass its strict test.
                AddMaxValueConstant();
            }
            CheckRulesAndNotifyChanged(MaxValueProperty);
            CheckRulesAndNotifyChanged(MinValueProperty);
        }

        void MinValue_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            double maxNumber;
            double.TryParse(MaxValue.Constant, out maxNumber);
            double minNumber;
            double.TryParse(MinValue.Constant, out minNumber);
            if (maxNumber <= minNumber)
            {
                // Edits to MinValue register the rule on MinValue, so its error is attached to the
                // minimum rather than the maximum.
                AddMinValueConstant();
            }
            CheckRulesAndNotifyChanged(MaxValueProperty);
            CheckRulesAndNotifyChanged(MinValueProperty);
        }

        void TimerFunctionInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Any child change, including one from a value child, rechecks both address
            // properties. OnChildChanged also rechecks the single address that changed.
            CheckRulesAndNotifyChanged(BitAddressProperty);
            CheckRulesAndNotifyChanged(WordAddressProperty);
        }

        protected override void AddBusinessRules()
        {
            // Macro and audio rules come first, then the base rules, the Dependency links, and the
            // StatusSetting rule last. The min/max rules are not registered here; the limit
            // handlers add them once a maximum not above its minimum is seen.
            AddMacroSettingRule();
            AddAudioError();
            base.AddBusinessRules();
            // A Dependency reruns the rules of the listed properties whenever the first property's
            // rules are checked, so the macro and audio rules follow their enabling flags.
            BusinessRules.AddRule(new Dependency(IsAudioPlayProperty, AudioIDProperty));
            BusinessRules.AddRule(new Dependency(RunMacroProperty, MacroSettingProperty));
            // Each of the seven value children gets three links, so a change of StatusSetting,
            // SettingBitAndWord or TimerFunctionSetting reruns that child's rules.
            BusinessRules.AddRule(new Dependency(StatusSettingProperty, SettingBitAndWordProperty, TimerFunctionSettingProperty, SettingValueProperty));
            BusinessRules.AddRule(new Dependency(SettingBitAndWordProperty, TimerFunctionSettingProperty, SettingValueProperty));
            BusinessRules.AddRule(new Dependency(TimerFunctionSettingProperty, SettingValueProperty));
            BusinessRules.AddRule(new Dependency(StatusSettingProperty, SettingBitAndWordProperty, TimerFunctionSettingProperty, SubtractionValueProperty));
            BusinessRules.AddRule(new Dependency(SettingBitAndWordProperty, TimerFunctionSettingProperty, SubtractionValueProperty));
            BusinessRules.AddRule(new Dependency(TimerFunctionSettingProperty, SubtractionValueProperty));
            BusinessRules.AddRule(new Dependency(StatusSettingProperty, SettingBitAndWordProperty, TimerFunctionSettingProperty, MinusSubtractionValueProperty));
            BusinessRules.AddRule(new Dependency(SettingBitAndWordProperty, TimerFunctionSettingProperty, MinusSubtractionValueProperty));
            BusinessRules.AddRule(new Dependency(TimerFunctionSettingProperty, MinusSubtractionValueProperty));
            BusinessRules.AddRule(new Dependency(StatusSettingProperty, SettingBitAndWordProperty, TimerFunctionSettingProperty, MaxValueProperty));
            BusinessRules.AddRule(new Dependency(SettingBitAndWordProperty, TimerFunctionSettingProperty, MaxValueProperty));
            BusinessRules.AddRule(new Dependency(TimerFunctionSettingProperty, MaxValueProperty));
            BusinessRules.AddRule(new Dependency(StatusSettingProperty, SettingBitAndWordProperty, TimerFunctionSettingProperty, MinValueProperty));
            BusinessRules.AddRule(new Dependency(SettingBitAndWordProperty, TimerFunctionSettingProperty, MinValueProperty));
            BusinessRules.AddRule(new Dependency(TimerFunctionSettingProperty, MinValueProperty));
            BusinessRules.AddRule(new Dependency(StatusSettingProperty, SettingBitAndWordProperty, TimerFunctionSettingProperty, MinusMaxValueProperty));
            BusinessRules.AddRule(new Dependency(SettingBitAndWordProperty, TimerFunctionSettingProperty, MinusMaxValueProperty));
            BusinessRules.AddRule(new Dependency(TimerFunctionSettingProperty, MinusMaxValueProperty));
            BusinessRules.AddRule(new Dependency(StatusSettingProperty, SettingBitAndWordProperty, TimerFunctionSettingProperty, MinusMinValueProperty));
            BusinessRules.AddRule(new Dependency(SettingBitAndWordProperty, TimerFunctionSettingProperty, MinusMinValueProperty));
            BusinessRules.AddRule(new Dependency(TimerFunctionSettingProperty, MinusMinValueProperty));
            // RunMacro and IsAudioPlay both rerun the StatusSetting rule, which checks all three
            // action flags together.
            BusinessRules.AddRule(new Dependency(RunMacroProperty, StatusSettingProperty));
            BusinessRules.AddRule(new Dependency(IsAudioPlayProperty, StatusSettingProperty));
            // Registered last. The rule sits on StatusSettingProperty, so its error shows there
            // even when the flag that changed was RunMacro or IsAudioPlay.
            AddStatusSettingRule();
        }

        public void CheckRules(IPropertyInfo property)
        {
            // Public entry so other code can rerun the rules of one property without the change
            // notice that CheckRulesAndNotifyChanged sends.
            BusinessRules.CheckRules(property);
        }

        public void CheckRulesAndNotifyChanged(IPropertyInfo property)
        {
            // Exposes the base method publicly. It reruns a property's rules and raises change
            // notices, and the setters and handlers here use it to refresh dependent properties.
            base.CheckRulesAndNotifyChanged(property);
        }

        /// <summary>
        /// 添加状态设置规则
        /// </summary>
        public void AddStatusSettingRule()
        {
            // A target that is not a TimerFunctionInfo is skipped silently here, unlike the macro
            // and audio rules, which throw.
            var notStatusSetting = new Lambda(StatusSettingProperty, t =>
                {
                    var info = t.Target as TimerFunctionInfo;
                    if (info != null)
                    {
                        // Example: StatusSetting, RunMacro and IsAudioPlay all false give the
                        // select-a-way error; turning on any one of them clears it on the next
                        // check.
                        if (!info.StatusSetting  && !info.RunMacro && !info.IsAudioPlay)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerFunction.SelectedWay}"));
                        }
                    }
                });
            BusinessRules.AddRule(notStatusSetting);
        }

        /// <summary>
        /// 添加调用宏规则
        /// </summary>
        public void AddMacroSettingRule()
        {
            var macroSetting = new Lambda(MacroSettingProperty, t =>
            {
                var info = t.Target as TimerFunctionInfo;
                if (info == null)
                {
                    // The rule only works on TimerFunctionInfo targets and throws for any other.
                    throw new ArgumentNullException("info");
                }
                // The existence check uses the ProjectContext services, so nothing is reported
                // until the object is referenced. OnReferenced and OnUnReferenced rerun this rule
                // when that state changes.
                if (!info.IsReferenced)
                {
                    return;
                }

                if (info.RunMacro)
                {
                    // A macro that is enabled but not chosen gives the select-macro error. A
                    // chosen macro is looked up through the project's macro service, and an id the
                    // service does not know gives the missing-macro error.
                    if (info.MacroSetting.IsEmpty())
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerFunction.SelectedMacro}"));
                    }
                    else
                    {
                        if (!info.ProjectContext.Services.MacroService.Exists(info.MacroSetting))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
                        }
                    }
                }
            });
            BusinessRules.AddRule(macroSetting);
        }

        /// <summary>
        /// 添加最小值常量规则
        /// </summary>
        public void AddMinValueConstant()
        {
            // Registered on demand by the MinValue handler rather than in AddBusinessRules. Once
            // registered, it runs whenever MinValue's rules are checked.
            var modelRule = new Lambda(MinValueProperty, t =>
            {
                var info = t.Target as TimerFunctionInfo;
                if (info != null)
                {
                    double upperNumber;
                    // Both constants are parsed even when a limit's Type is not Constant; text
                    // that does not parse counts as 0.
                    double.TryParse(info.MaxValue.Constant, out upperNumber);
                    double lowerNumber;
                    double.TryParse(info.MinValue.Constant, out lowerNumber);
                    // Error only when all of the following hold: the values are strictly inverted,
                    // status setting is on, the target is a Word, the mode is Add, and the minimum
                    // is a constant. Equal limits pass. Other number types are not range-checked
                    // here.
                    if ((upperNumber < lowerNumber) && info.StatusSetting && info.SettingBitAndWord == SettingBitAndWordType.WordSetting &&
                        info.TimerFunctionSetting == TimerFunctionSettingType.Add && (info.MinValue.Type == NumberType.Constant))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.ErrorLowerThanUpperConstant}"));
                    }
                }
            });
            BusinessRules.AddRule(modelRule);
        }

        /// <summary>
        /// 添加最小值常量规则
        /// </summary>
        public void AddMinusMinValueConstant()
        {
            // Registered by the MinusMinValue handler; its error is reported on MinusMinValue.
            var modelRule = new Lambda(MinusMinValueProperty, t =>
            {
                var info = t.Target as TimerFunctionInfo;
                if (info != null)
                {
                    double upperNumber;
                    double.TryParse(info.MinusMaxValue.Constant, out upperNumber);
                    double lowerNumber;
                    double.TryParse(info.MinusMinValue.Constant, out lowerNumber);
                    // Same conditions as the add-mode minimum rule, applied to the Minus limits
                    // and Minus mode. Example: MinusMaxValue "5" with MinusMinValue "8", a
                    // constant minimum, StatusSetting on and a Word target gives an error because
                    // 5 < 8.
                    if ((upperNumber < lowerNumber) && info.StatusSetting && info.SettingBitAndWord == SettingBitAndWordType.WordSetting &&
                        info.TimerFunctionSetting == TimerFunctionSettingType.Minus && (info.MinusMinValue.Type == NumberType.Constant))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.ErrorLowerThanUpperConstant}"));
                    }
                }
            });
            BusinessRules.AddRule(modelRule);
        }

        /// <summary>
        /// 添加最大值常量规则
        /// </summary>
        public void AddMaxValueConstant()
        {
            // Registered by the MaxValue handler; its error is reported on MaxValue.
            var modelRule = new Lambda(MaxValueProperty, t =>
            {
                var info = t.Target as TimerFunctionInfo;
                if (info != null)
                {
                    double upperNumber;
                    double.TryParse(info.MaxValue.Constant, out upperNumber);
                    double lowerNumber;
                    double.TryParse(info.MinValue.Constant, out lowerNumber);
                    // Checked on MaxValue with the same conditions as the MinValue rule. The only
                    // difference is that the constant test is made on the maximum's own type.
                    if ((upperNumber < lowerNumber) && info.StatusSetting && info.SettingBitAndWord == SettingBitAndWordType.WordSetting &&
                        info.TimerFunctionSetting == TimerFunctionSettingType.Add && (info.MaxValue.Type == NumberType.Constant))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.ErrorLowerThanUpperConstant}"));
                    }
                }
            });
            BusinessRules.AddRule(modelRule);
        }
        /// <summary>
        /// 添加最大值常量规则
        /// </summary>
        public void AddMinusMaxValueConstant()
        {
            // Registered by the MinusMaxValue handler when the Minus maximum is not above the
            // Minus minimum.
            var modelRule = new Lambda(MinusMaxValueProperty, t =>
            {
                var info = t.Target as TimerFunctionInfo;
                if (info != null)
                {
                    double upperNumber;
                    double.TryParse(info.MinusMaxValue.Constant, out upperNumber);
                    double lowerNumber;
                    double.TryParse(info.MinusMinValue.Constant, out lowerNumber);
                    // Subtraction-mode maximum check. It mirrors the add-mode rule, using
                    // MinusMaxValue's type for the constant test.
                    if ((upperNumber < lowerNumber) && info.StatusSetting && info.SettingBitAndWord == SettingBitAndWordType.WordSetting &&
                        info.TimerFunctionSetting == TimerFunctionSettingType.Minus && (info.MinusMaxValue.Type == NumberType.Constant))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.ErrorLowerThanUpperConstant}"));
                    }
                }
            });
            BusinessRules.AddRule(modelRule);
        }

        /// <summary>
        /// 添加音频报错
        /// </summary>
        public void AddAudioError()
        {
            // Mirrors the macro rule for the audio id. A non-matching target throws and
            // unreferenced objects are skipped. Only while IsAudioPlay is on does an empty or
            // unknown id give an error.
            var audioID = new Lambda(AudioIDProperty, t =>
            {
                var info = t.Target as TimerFunctionInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }
                if (!info.IsReferenced)
                {
                    return;
                }

                if (info.IsAudioPlay)
                {
                    if (info.AudioID.IsEmpty())
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerFunction.SelectedSound}"));
                    }
                    else
                    {
                        if (!info.ProjectContext.Services.AudioService.Exists(info.AudioID))
                        {
                            // This result names AudioIDProperty explicitly, while the empty-id
                            // result uses the rule's primary property, which is the same property.
                            t.AddErrorResult(AudioIDProperty, StringParser.Parse("${res:引用的音频文件不存在}"));
                        }
                    }
                }
            });
            BusinessRules.AddRule(audioID);
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Compares by reference to find which address changed; changes of value children match
            // neither branch.
            if (e.ChildObject == BitAddress)
            {
                CheckRulesAndNotifyChanged(BitAddressProperty);
            }
            else if (e.ChildObject == WordAddress)
            {
                CheckRulesAndNotifyChanged(WordAddressProperty);
            }
        }


        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Each relation ties a referenced item to the properties that switch it on: the macro
            // to RunMacro, each address to StatusSetting and SettingBitAndWord, and the audio id
            // to IsAudioPlay. These match the conditions in IsPropertyEffective.
            base.InitializeReferenceRelations(referenceRelations);
            // 添加宏关系
            referenceRelations.Add(new ReferenceRelationInfo(MacroSettingProperty, RunMacroProperty, ReferenceTypes.MacroLib));
            referenceRelations.Add(new ReferenceRelationInfo(BitAddressProperty, 
                new IPropertyInfo[] { StatusSettingProperty, SettingBitAndWordProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WordAddressProperty,
                new IPropertyInfo[] { StatusSettingProperty, SettingBitAndWordProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AudioIDProperty, IsAudioPlayProperty, ReferenceTypes.AudioLib));

        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Reports whether a reference property is in use under the current switches. For
            // example, a WordAddress with StatusSetting on and a Bit target is not effective.
            // Other properties defer to the base.
            if (property == AudioIDProperty)
                return IsAudioPlay;
            if (property == BitAddressProperty)
                return StatusSetting && SettingBitAndWord == SettingBitAndWordType.BitSetting;
            if (property == WordAddressProperty)
                return StatusSetting && SettingBitAndWord == SettingBitAndWordType.WordSetting;
            if (property == MacroSettingProperty)
                return RunMacro;
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// Validity is computed by hand so that only the address used by the current target counts.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                var valid = true;
                // Only the address of the active target counts. With StatusSetting off, neither
                // address affects the result, and a null address leaves valid true.
                if (StatusSetting)
                {
                    if (SettingBitAndWord == SettingBitAndWordType.BitSetting && BitAddress != null)
                    {
                        valid = BitAddress.IsValid;
                    }
                    else if (SettingBitAndWord == SettingBitAndWordType.WordSetting && WordAddress != null)
                    {
                        valid = WordAddress.IsValid;
                    }
                }

                // Every other registered field counts through its field validity, including all
                // seven value children whether or not the current mode uses them. Fields with no
                // data yet are skipped.
                foreach (var info in FieldManager.GetRegisteredProperties())
                {
                    if (info.Name != BitAddressProperty.Name && info.Name != WordAddressProperty.Name)
                    {
                        var fieldData = FieldManager.GetFieldData(info);
                        if (fieldData != null)
                        {
                            valid = valid && fieldData.IsValid;
                        }
                    }
                }
                // Uses non-short-circuit & on two bools. Example: StatusSetting on, Word target,
                // WordAddress invalid gives valid false and so false overall, even when
                // IsSelfValid is true.
                return IsSelfValid & valid;
            }
        }

        /// <summary>
        /// These interface members return the same child instances as the public properties, typed
        /// as the read-only interfaces.
        /// </summary>
        IWritableAddress ITimerFunctionModel.BitAddress
        {
            get { return this.BitAddress; }
        }

        IWritableAddress ITimerFunctionModel.WordAddress
        {
            get { return this.WordAddress; }
        }

        IDataModel ITimerFunctionModel.SettingValue
        {
            get { return this.SettingValue; }
        }

        IDataModel ITimerFunctionModel.SubtractionValue
        {
            get { return this.SubtractionValue; }
        }

        IDataModel ITimerFunctionModel.MinusSubtractionValue
        {
            get { return this.MinusSubtractionValue; }
        }

        IDataModel ITimerFunctionModel.MaxValue
        {
            get { return this.MaxValue; }
        }

        IDataModel ITimerFunctionModel.MinusMaxValue
        {
            get { return this.MinusMaxValue; }
        }

        IDataModel ITimerFunctionModel.MinValue
        {
            get { return this.MinValue; }
        }

        IDataModel ITimerFunctionModel.MinusMinValue
        {
            get { return this.MinusMinValue; }
        }

        #endregion

        /// <summary>
        /// 从数据传输对象获取数据
        /// </summary>
        /// <param name="timerFunctionInfoDto">数据传输对象</param>
        public static TimerFunctionInfo FetchAsChild(TimerFunctionInfoDto timerFunctionInfoDto)
        {
            // Runs Child_Fetch through the data portal with the DTO as its argument.
            return DataPortal.FetchChild<TimerFunctionInfo>(timerFunctionInfoDto);
        }
        /// <summary>
        /// 从数据传输对象获取数据
        /// </summary>
        /// <param name="timerFunctionInfoDto"></param>
        [Obfuscation]
        private void Child_Fetch(TimerFunctionInfoDto timerFunctionInfoDto)
        {
            // A null DTO throws before any field is touched, as Save does.
            if (timerFunctionInfoDto == null)
            {
                throw new ArgumentNullException("timerFunctionInfoDto");
            }
            // Assignments for the whole load run inside the bypass, so rules and property checks
            // do not run one by one.
            using (BypassPropertyChecks)
            {
                RunMacro = timerFunctionInfoDto.RunMacro;
                // MacroSetting is loaded only with RunMacro on, matching Save, which writes it
                // only then.
                if (RunMacro)
                {
                    this.MacroSetting = timerFunctionInfoDto.MacroSetting;
                }
                StatusSetting = timerFunctionInfoDto.StatusSetting;
                if (StatusSetting)
                {
                    // FromDto converts DTO enum values to model enums. The mode-specific fields
                    // below are read only inside the branch that uses them.
                    SettingBitAndWord = timerFunctionInfoDto.SettingBitAndWord.FromDto();
                    if (SettingBitAndWord == SettingBitAndWordType.BitSetting)
                    {
                        SettingWay = timerFunctionInfoDto.SettingWay.FromDto();
                        if (timerFunctionInfoDto.BitAddress != null)
                        {
                            BitAddress = AddressInfo.FetchAsChild(timerFunctionInfoDto.BitAddress);
                            // A fetched bit address is forced to the Bit kind, as is each fresh
                            // bit address created below.
                            if (BitAddress.AddressType != AddressType.Bit)
                            {
                                BitAddress.AddressType = AddressType.Bit;
                            }
                        }
                        else
                        {
                            BitAddress = AddressInfo.CreateAsChild();
                            if (BitAddress.AddressType != AddressType.Bit)
                            {
                                BitAddress.AddressType = AddressType.Bit;
                            }
                        }
                    }
                    else
                    {
                        // Word targets still get a fresh bit address. Every branch assigns every
                        // child, so Init always finds its four limit children.
                        BitAddress = AddressInfo.CreateAsChild();
                        if (BitAddress.AddressType != AddressType.Bit)
                        {
                            BitAddress.AddressType = AddressType.Bit;
                        }
                    }

                    if (SettingBitAndWord == SettingBitAndWordType.WordSetting)
                    {
                        // Unlike the bit address, the word address keeps the kind it was fetched
                        // or created with.
                        if (timerFunctionInfoDto.WordAddress != null)
                        {
                            WordAddress = AddressInfo.FetchAsChild(timerFunctionInfoDto.WordAddress);
                        }
                        else
                        {
                            WordAddress = AddressInfo.CreateAsChild();
                        }
                        TimerFunctionSetting = timerFunctionInfoDto.TimerFunctionSetting.FromDto();
                        // Each value child is loaded only when its mode is selected and the DTO
                        // holds it; otherwise a fresh child is created. Example: Add mode with
                        // both MaxValue and MinusMaxValue in the DTO loads MaxValue and gives
                        // MinusMaxValue a fresh instance.
                        if (TimerFunctionSetting == TimerFunctionSettingType.Constant && timerFunctionInfoDto.SettingValue != null)
                        {
                            SettingValue = DataInfo.FetchAsChild(timerFunctionInfoDto.SettingValue);
                        }
                        else
                        {
                            // Fresh instances here do not get the Child_Create defaults such as
                            // Constant, 0, 1 or 100. They hold whatever DataInfo.CreateAsChild gives.
                            SettingValue = DataInfo.CreateAsChild();
                        }
                        if (TimerFunctionSetting == TimerFunctionSettingType.Add && timerFunctionInfoDto.SubtractionValue != null)
                        {
                            SubtractionValue = DataInfo.FetchAsChild(timerFunctionInfoDto.SubtractionValue);
                        }
                        else
                        {
                            SubtractionValue = DataInfo.CreateAsChild();
                        }

                        if (TimerFunctionSetting == TimerFunctionSettingType.Minus && timerFunctionInfoDto.MinusSubtractionValue != null)
                        {
                            MinusSubtractionValue = DataInfo.FetchAsChild(timerFunctionInfoDto.MinusSubtractionValue);
                        }
                        else
                        {
                            MinusSubtractionValue = DataInfo.CreateAsChild();
                        }
                        if (TimerFunctionSetting == TimerFunctionSettingType.Add && timerFunctionInfoDto.MaxValue != null)
                        {
                            MaxValue = DataInfo.FetchAsChild(timerFunctionInfoDto.MaxValue);
                        }
                        else
                        {
                            MaxValue = DataInfo.CreateAsChild();
                        }

                        if (TimerFunctionSetting == TimerFunctionSettingType.Minus && timerFunctionInfoDto.MinusMaxValue != null)
                        {
                            MinusMaxValue = DataInfo.FetchAsChild(timerFunctionInfoDto.MinusMaxValue);
                        }
                        else
                        {
                            MinusMaxValue = DataInfo.CreateAsChild();
                        }

                        if (TimerFunctionSetting == TimerFunctionSettingType.Add && timerFunctionInfoDto.MinValue != null)
                        {
                            MinValue = DataInfo.FetchAsChild(timerFunctionInfoDto.MinValue);
                        }
                        else
                        {
                            MinValue = DataInfo.CreateAsChild();
                        }
                        if (TimerFunctionSetting == TimerFunctionSettingType.Minus && timerFunctionInfoDto.MinusMinValue != null)
                        {
                            MinusMinValue = DataInfo.FetchAsChild(timerFunctionInfoDto.MinusMinValue);
                        }
                        else
                        {
                            MinusMinValue = DataInfo.CreateAsChild();
                        }
                        // The four circular and reverse flags are copied in every Word mode,
                        // Constant included.
                        EnableCircular = timerFunctionInfoDto.EnableCircular;
                        EnableReverse = timerFunctionInfoDto.EnableReverse;
                        MinusEnableCircular = timerFunctionInfoDto.MinusEnableCircular;
                        MinusEnableReverse = timerFunctionInfoDto.MinusEnableReverse;
                    }
                    else
                    {
                        // A Bit target gets fresh word-side children. TimerFunctionSetting and the
                        // four flags stay at their defaults.
                        WordAddress = AddressInfo.CreateAsChild();
                        SettingValue = DataInfo.CreateAsChild();
                        SubtractionValue = DataInfo.CreateAsChild();
                        MinusSubtractionValue = DataInfo.CreateAsChild();
                        MaxValue = DataInfo.CreateAsChild();
                        MinusMaxValue = DataInfo.CreateAsChild();
                        MinValue = DataInfo.CreateAsChild();
                        MinusMinValue = DataInfo.CreateAsChild();

                    }
                }
                else
                {
                    // With StatusSetting off, only the flags and audio fields come from the DTO.
                    // SettingBitAndWord, SettingWay and TimerFunctionSetting stay at their
                    // defaults.
                    BitAddress = AddressInfo.CreateAsChild();
                    if (BitAddress.AddressType != AddressType.Bit)
                    {
                        BitAddress.AddressType = AddressType.Bit;
                    }
                    WordAddress = AddressInfo.CreateAsChild();
                    SettingValue = DataInfo.CreateAsChild();
                    SubtractionValue = DataInfo.CreateAsChild();
                    MinusSubtractionValue = DataInfo.CreateAsChild();
                    MaxValue = DataInfo.CreateAsChild();
                    MinusMaxValue = DataInfo.CreateAsChild();
                    MinValue = DataInfo.CreateAsChild();
                    MinusMinValue = DataInfo.CreateAsChild();
                }

                // Audio is loaded after the address part in every branch, with AudioID only when
                // IsAudioPlay is on.
                IsAudioPlay = timerFunctionInfoDto.IsAudioPlay;
                if (IsAudioPlay)
                {
                    AudioID = timerFunctionInfoDto.AudioID;
                }
            }
            // Called after the bypass block so that Init subscribes to the children just assigned.
            OnFetched();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="timerFunctionInfoDto">数据传输对象</param>
        public void Save(TimerFunctionInfoDto timerFunctionInfoDto)
        {
            if (timerFunctionInfoDto == null)
            {
                throw new ArgumentNullException("timerFunctionInfoDto");
            }
            // Save mirrors Child_Fetch. Each field is written only under the same conditions
            // Child_Fetch reads it, so a round trip carries just the active configuration.
            timerFunctionInfoDto.RunMacro = RunMacro;
            if (RunMacro)
            {
                timerFunctionInfoDto.MacroSetting = MacroSetting;
            }
            timerFunctionInfoDto.StatusSetting = StatusSetting;
            if (StatusSetting)
            {
                timerFunctionInfoDto.SettingBitAndWord = SettingBitAndWord.ToDto();
                if (SettingBitAndWord == SettingBitAndWordType.BitSetting)
                {
                    timerFunctionInfoDto.SettingWay = SettingWay.ToDto();
                    if (BitAddress != null)
                    {
                        // An existing DTO sub-object is reused, and one is allocated only when it
                        // is null. Fields of other modes already in the DTO stay as they are, and
                        // Child_Fetch ignores them because it loads each value only for its own
                        // mode.
                        if (timerFunctionInfoDto.BitAddress == null)
                        {
                            timerFunctionInfoDto.BitAddress = new AddressInfoDto();
                        }
                        BitAddress.Save(timerFunctionInfoDto.BitAddress);
                    }
                }
                else if (SettingBitAndWord == SettingBitAndWordType.WordSetting)
                {
                    if (WordAddress != null)
                    {
                        if (timerFunctionInfoDto.WordAddress == null)
                        {
                            timerFunctionInfoDto.WordAddress = new AddressInfoDto();
                        }
                        WordAddress.Save(timerFunctionInfoDto.WordAddress);
                    }
                    // Constant saves SettingValue only, Add saves the step, maximum and minimum,
                    // and Minus saves the three Minus children. Any other mode value saves no
                    // value child.
                    timerFunctionInfoDto.TimerFunctionSetting = TimerFunctionSetting.ToDto();
                    if (TimerFunctionSetting == TimerFunctionSettingType.Constant)
                    {
                        if (SettingValue != null)
                        {
                            if (timerFunctionInfoDto.SettingValue == null)
                            {
                                timerFunctionInfoDto.SettingValue = new DataInfoDto();
                            }
                            SettingValue.Save(timerFunctionInfoDto.SettingValue);
                        }
                    }
                    else if(TimerFunctionSetting == TimerFunctionSettingType.Add)
                    {
                        if (SubtractionValue != null)
                        {
                            if (timerFunctionInfoDto.SubtractionValue == null)
                            {
                                timerFunctionInfoDto.SubtractionValue = new DataInfoDto();
                            }
                            SubtractionValue.Save(timerFunctionInfoDto.SubtractionValue);
                        }
                        if (MaxValue != null)
                        {
                            if (timerFunctionInfoDto.MaxValue == null)
                            {
                                timerFunctionInfoDto.MaxValue = new DataInfoDto();
                            }
                            MaxValue.Save(timerFunctionInfoDto.MaxValue);
                        }
                        if (MinValue != null)
                        {
                            if (timerFunctionInfoDto.MinValue == null)
                            {
                                timerFunctionInfoDto.MinValue = new DataInfoDto();
                            }
                            MinValue.Save(timerFunctionInfoDto.MinValue);
                        }
                    }
                    else if (TimerFunctionSetting == TimerFunctionSettingType.Minus)
                    {
                        if (MinusSubtractionValue != null)
                        {
                            if (timerFunctionInfoDto.MinusSubtractionValue == null)
                            {
                                timerFunctionInfoDto.MinusSubtractionValue = new DataInfoDto();
                            }
                            MinusSubtractionValue.Save(timerFunctionInfoDto.MinusSubtractionValue);
                        }
                        if (MinusMaxValue != null)
                        {
                            if (timerFunctionInfoDto.MinusMaxValue == null)
                            {
                                timerFunctionInfoDto.MinusMaxValue = new DataInfoDto();
                            }
                            MinusMaxValue.Save(timerFunctionInfoDto.MinusMaxValue);
                        }
                        if (MinusMinValue != null)
                        {
                            if (timerFunctionInfoDto.MinusMinValue == null)
                            {
                                timerFunctionInfoDto.MinusMinValue = new DataInfoDto();
                            }
                            MinusMinValue.Save(timerFunctionInfoDto.MinusMinValue);
                        }
                    }
                    // The flags are saved in every Word mode, matching the fetch side.
                    timerFunctionInfoDto.EnableCircular = EnableCircular;
                    timerFunctionInfoDto.EnableReverse = EnableReverse;
                    timerFunctionInfoDto.MinusEnableCircular = MinusEnableCircular;
                    timerFunctionInfoDto.MinusEnableReverse = MinusEnableReverse;
                }
            }
            // Audio fields are saved whatever the value of StatusSetting, with AudioID only when
            // playback is on.
            timerFunctionInfoDto.IsAudioPlay = IsAudioPlay;
            if (IsAudioPlay)
            {
                timerFunctionInfoDto.AudioID = AudioID;
            }
        }
    }
}
