/*
 * Holds the settings of one timed action as a CSLA child business object: whether to beep and for
 * how long, play a sound, run a macro, write a bit or word value to an address, and open a popup
 * window. Each action pairs a Use flag with its target. Lambda rules check each target, and
 * Dependency rules rerun a target's rules whenever its flag changes. The guid rules are also rerun
 * when the object becomes referenced or unreferenced. Instances come from CreateAsChild, which
 * fills defaults, or FetchAsChild, which copies a TimePieceFunctionInfoDto, and Save writes the
 * same fields back into a DTO.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HelpToolsPart {
    /// <summary>
    /// 定时功能信息
    /// </summary>
    [Serializable]
    public class TimePieceFunctionInfo : XmlModelBase<TimePieceFunctionInfo> {
        #region static fileds
        /// <summary>
        /// These messages are resolved through StringParser once, when the class is first
        /// initialized, so each keeps the text found at that moment. ADDRESS_ISNOT_EMPTY is shared
        /// by the bit address rule and the word address rule.
        /// </summary>
        private static readonly string ADDRESS_ISNOT_EMPTY =
            StringParser.Parse(
                "${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceFunction.ADDRESS_ISNOT_EMPTY}");


        /// <summary>
        /// Reported when a popup window is enabled but its guid is Guid.Empty. A nonzero guid whose
        /// window does not exist gets a separate message that the rule builds itself.
        /// </summary>
        private static readonly string WINDOW_ISNOT_VAILD =
            StringParser.Parse(
                "${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceFunction.WINDOW_ISNOT_VAILD}");


        private static readonly string MACRO_ISNOT_EMPTY =
            StringParser.Parse(
                "${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceFunction.MACRO_ISNOT_EMPTY}");


        private static readonly string SOUND_ISNOT_EMPTY =
            StringParser.Parse(
                "${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceFunction.SOUND_ISNOT_EMPTY}");

        #endregion
        #region properties
        /// <summary>
        /// 蜂鸣器属性
        /// </summary>
        public static readonly PropertyInfo<bool> UseBuzzerProperty =
            RegisterProperty<bool>(c => c.UseBuzzer);

        /// <summary>
        /// 使用蜂鸣器
        /// </summary>
        public bool UseBuzzer {
            get { return GetProperty<bool>(UseBuzzerProperty); }

            set { SetProperty(UseBuzzerProperty, value); }
        }


        /// <summary>
        /// 蜂鸣时长函数属性
        /// </summary>
        public static readonly PropertyInfo<double> BuzzerDurationProperty = RegisterProperty<double>(c => c.BuzzerDuration);

        /// <summary>
        /// 蜂鸣时长
        /// </summary>
        public double BuzzerDuration {
            get { return GetProperty(BuzzerDurationProperty); }

            // No rule constrains this value. New objects start at 1, and fetched objects take the
            // stored number.
            set { SetProperty(BuzzerDurationProperty, value); }
        }


        /// <summary>
        /// 声音属性
        /// </summary>
        public static readonly PropertyInfo<bool> UseSoundProperty =
            RegisterProperty<bool>(c => c.UseSound);

        /// <summary>
        /// 使用声音
        /// </summary>
        public bool UseSound {
            get { return GetProperty<bool>(UseSoundProperty); }

            // Changing this flag also reruns the SoundGuid rule through the Dependency rule added
            // in AddBusinessRules. Turning the flag off therefore clears an earlier missing-sound
            // error, because the rule then returns without a result.
            set { SetProperty(UseSoundProperty, value); }
        }

        /// <summary>
        /// 声音属性
        /// </summary>
        public static readonly PropertyInfo<Guid> SoundGuidProperty =
            RegisterProperty<Guid>(c => c.SoundGuid);

        /// <summary>
        /// 声音的引用
        /// </summary>
        public Guid SoundGuid {
            get { return GetProperty<Guid>(SoundGuidProperty); }

            set { SetProperty(SoundGuidProperty, value); }
        }


        /// <summary>
        /// 触发宏属性
        /// </summary>
        public static readonly PropertyInfo<bool> UseTriggerMacroProperty =
            RegisterProperty<bool>(c => c.UseTriggerMacro);

        /// <summary>
        /// 使用触发宏
        /// </summary>
        public bool UseTriggerMacro {
            get { return GetProperty<bool>(UseTriggerMacroProperty); }

            set { SetProperty(UseTriggerMacroProperty, value); }
        }

        /// <summary>
        /// 触发宏属性
        /// </summary>
        public static readonly PropertyInfo<Guid> TriggerMacroGuidProperty =
            RegisterProperty<Guid>(c => c.TriggerMacroGuid);

        /// <summary>
        /// 使用宏的引用
        /// </summary>
        public Guid TriggerMacroGuid {
            get { return GetProperty<Guid>(TriggerMacroGuidProperty); }

            set { SetProperty(TriggerMacroGuidProperty, value); }
        }


        /// <summary>
        /// 使用通知触发器属性
        /// </summary>
        public static readonly PropertyInfo<bool> UseNotifyBitProperty =
            RegisterProperty<bool>(c => c.UseNotifyBit);

        /// <summary>
        /// 使用通知标志位
        /// </summary>
        public bool UseNotifyBit {
            get { return GetProperty<bool>(UseNotifyBitProperty); }

            set { SetProperty(UseNotifyBitProperty, value); }
        }

        /// <summary>
        /// 通知标志位属性信息
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> NotifyBitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.NotifyBitAddress, RelationshipTypes.Child);

        /// <summary>
        /// 通知标志位地址
        /// </summary>
        public AddressInfo NotifyBitAddress {
            get { return GetProperty<AddressInfo>(NotifyBitAddressProperty); }

            // The setter is private, so only Child_Create and Child_Fetch assign the address.
            // Callers change the existing AddressInfo's members instead, and those changes reach
            // OnChildChanged.
            private set { SetProperty<AddressInfo>(NotifyBitAddressProperty, value); }
        }

        /// <summary>
        /// 通知地址值属性
        /// </summary>
        public static readonly PropertyInfo<BitValue> BitValueProperty =
            RegisterProperty<BitValue>(c => c.BitValue);

        /// <summary>
        /// 通知地址值
        /// </summary>
        public BitValue BitValue {
            get { return GetProperty<BitValue>(BitValueProperty); }

            // No rule checks this value. It is converted with FromDto on fetch and with ToDto on
            // save.
            set { SetProperty<BitValue>(BitValueProperty, value); }
        }

        /// <summary>
        /// 使用通知位属性
        /// </summary>
        public static readonly PropertyInfo<bool> UseNotifyWordProperty =
            RegisterProperty<bool>(c => c.UseNotifyWord);

        /// <summary>
        /// 使用通知标志位
        /// </summary>
        public bool UseNotifyWord {
            get { return GetProperty<bool>(UseNotifyWordProperty); }

            set { SetProperty(UseNotifyWordProperty, value); }
        }


        /// <summary>
        /// 通知标志位属性信息
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> NotifyWordAddressProperty =
            RegisterProperty<AddressInfo>(c => c.NotifyWordAddress, RelationshipTypes.Child);

        /// <summary>
        /// 通知标志位地址
        /// </summary>
        public AddressInfo NotifyWordAddress {
            get { return GetProperty<AddressInfo>(NotifyWordAddressProperty); }

            // As with the bit address, only Child_Create and Child_Fetch replace this child, so
            // edits arrive through OnChildChanged.
            private set { SetProperty<AddressInfo>(NotifyWordAddressProperty, value); }
        }


        /// <summary>
        /// 通知地址值属性
        /// </summary>
        public static readonly PropertyInfo<double> WordValueProperty = RegisterProperty<double>(c => c.WordValue);

        /// <summary>
        /// 通知地址值
        /// </summary>
        public double WordValue {
            get { return GetProperty<double>(WordValueProperty); }

            // This value is copied to and from the DTO as a plain number, and no rule checks it.
            set { SetProperty<double>(WordValueProperty, value); }
        }


        /// <summary>
        /// 使用窗口属性
        /// </summary>
        public static readonly PropertyInfo<bool> UsePopupWindowProperty =
            RegisterProperty<bool>(c => c.UsePopupWindow);

        /// <summary>
        /// 使用窗口
        /// </summary>
        public bool UsePopupWindow {
            get { return GetProperty<bool>(UsePopupWindowProperty); }

            set { SetProperty(UsePopupWindowProperty, value); }
        }

        /// <summary>
        /// 窗口引用属性
        /// </summary>
        public static readonly PropertyInfo<Guid> PopupWindowGuidProperty =
            RegisterProperty<Guid>(c => c.PopupWindowGuid);

        /// <summary>
        /// 窗口引用
        /// </summary>
        public Guid PopupWindowGuid {
            get { return GetProperty<Guid>(PopupWindowGuidProperty); }

            // This guid is validated only while the object is referenced and UsePopupWindow is
            // true; see AddPopupWindowGuidBusinessRule.
            set { SetProperty(PopupWindowGuidProperty, value); }
        }


        #endregion

        #region ctors
        /// <summary>
        /// 私有构造函数，避免非法实例化。
        /// </summary>
        private TimePieceFunctionInfo() {
        }

        #endregion

        #region factory methods
        /// <summary>
        /// 创建子对象
        /// </summary>
        /// <returns></returns>
        public static TimePieceFunctionInfo CreateAsChild() {
            // DataPortal.CreateChild runs Child_Create on the new instance. The result therefore
            // already holds both address children and a buzzer duration of 1.
            return DataPortal.CreateChild<TimePieceFunctionInfo>();
        }
        #endregion

        #region implementation methods
        protected override void Child_Create() {
            // Inside BypassPropertyChecks, the assignments skip rule checks and authorization, so
            // setting the defaults does not trigger validation one property at a time.
            using (BypassPropertyChecks) {
                BuzzerDuration = 1;
                NotifyBitAddress = AddressInfo.CreateAsChild();
                // A new bit address starts as Bit; the word address keeps the default that
                // AddressInfo gives it.
                NotifyBitAddress.AddressType = Hmi.Address.AddressType.Bit;
                NotifyWordAddress = AddressInfo.CreateAsChild();
                
            }
            // The base runs only after the defaults and both address children are in place, so
            // whatever it does sees them.
            base.Child_Create();
        }

        /// <summary>
        /// Each address child reports its own edits here. The base handling runs first, and then
        /// only the address that changed is revalidated.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e) {
            base.OnChildChanged(e);
            if (e.ChildObject == NotifyBitAddress) {
                // An empty property name means the child reported a change without naming a
                // property, so it is treated like an Abbreviation change. For example, editing
                // Abbreviation on NotifyBitAddress reruns the NotifyBitAddress rule, while edits
                // to other address members do not.
                if (string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name) {
                    CheckRulesAndNotifyChanged(NotifyBitAddressProperty);
                }
            }
            else if (e.ChildObject == NotifyWordAddress) {
                if (string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name) {
                    CheckRulesAndNotifyChanged(NotifyWordAddressProperty);
                }
            }
        }

        /// <summary>
        /// The Lambda rules are registered first, then one Dependency for each flag and target
        /// pair. Each Dependency makes a change to the flag rerun the rules of its target. For
        /// example, setting UseTriggerMacro to true on a referenced object whose TriggerMacroGuid
        /// is Guid.Empty reports MACRO_ISNOT_EMPTY at once.
        /// </summary>
        protected override void AddBusinessRules() {
            base.AddBusinessRules();
            AddTriggerMacroGuidBusinessRule();
            AddNotifyBitAddressBusinessRule();
            AddNotifyWordAddressBusinessRule();
            AddPopupWindowGuidBusinessRule();
            AddSoundGuidBusinessRule();
            BusinessRules.AddRule(new Dependency(UseTriggerMacroProperty, TriggerMacroGuidProperty));
            BusinessRules.AddRule(new Dependency(UseNotifyBitProperty, NotifyBitAddressProperty));
            BusinessRules.AddRule(new Dependency(UseNotifyWordProperty, NotifyWordAddressProperty));
            BusinessRules.AddRule(new Dependency(UsePopupWindowProperty, PopupWindowGuidProperty));
            BusinessRules.AddRule(new Dependency(UseSoundProperty, SoundGuidProperty));
        }

        private void AddNotifyBitAddressBusinessRule() {
            var ruleItem =
                new Lambda(NotifyBitAddressProperty,
                    t => {
                        var info = t.Target as TimePieceFunctionInfo;
                        // This rule runs whether or not the object is referenced, and it reads
                        // NotifyBitAddress directly, which Child_Create and Child_Fetch always
                        // assign. With UseNotifyBit true and an Abbreviation of "" or null, it
                        // reports ADDRESS_ISNOT_EMPTY. With UseNotifyBit false, it never reports
                        // an error, whatever the address holds.
                        if (info.UseNotifyBit && string.IsNullOrEmpty(info.NotifyBitAddress.Abbreviation))
                            t.AddErrorResult(ADDRESS_ISNOT_EMPTY);
                    });

            BusinessRules.AddRule(ruleItem);
        }

        private void AddNotifyWordAddressBusinessRule() {
            var ruleItem =
                new Lambda(NotifyWordAddressProperty,
                    t => {
                        var info = t.Target as TimePieceFunctionInfo;
                        // This is the same check as for the bit address, applied to UseNotifyWord
                        // and NotifyWordAddress, and it reports the same shared message.
                        if (info.UseNotifyWord && string.IsNullOrEmpty(info.NotifyWordAddress.Abbreviation))
                            t.AddErrorResult(ADDRESS_ISNOT_EMPTY);
                    });

            BusinessRules.AddRule(ruleItem);
        }

        private void AddPopupWindowGuidBusinessRule() {
            var ruleItem =
                new Lambda(PopupWindowGuidProperty,
                    t => {
                        var info = t.Target as TimePieceFunctionInfo;
                        // The rule expects its target to be this type. Any other target makes the
                        // rule throw instead of reporting a result.
                        if (info == null)
                            throw new ArgumentNullException("info");
                        // While the object is not referenced, the rule returns with no result.
                        // When OnUnReferenced reruns it, this also clears an error the rule
                        // reported earlier.
                        if (!info.IsReferenced)
                            return;
                        if (!info.UsePopupWindow)
                            return;
                        // The empty guid is checked first, so the WindowManager lookup runs only
                        // for a nonzero guid. Guid.Empty gives WINDOW_ISNOT_VAILD, and a nonzero
                        // guid unknown to WindowManager gives the not-found message.
                        if (info.PopupWindowGuid == Guid.Empty) {
                            t.AddErrorResult(WINDOW_ISNOT_VAILD);
                        }
                        else if (!info.ProjectContext.Services.WindowService.WindowManager.Exists(info.PopupWindowGuid))
                            t.AddErrorResult(StringParser.Parse("${res:引用的窗口不存在}"));
                    });
            BusinessRules.AddRule(ruleItem);
        }


        private void AddTriggerMacroGuidBusinessRule() {
            var ruleItem =
                new Lambda(TriggerMacroGuidProperty,
                    t => {
                        var info = t.Target as TimePieceFunctionInfo;
                        if (info == null)
                            throw new ArgumentNullException("info");
                        if (!info.IsReferenced)
                            return;
                        if (!info.UseTriggerMacro)
                            return;
                        // The checks run in the same order as the window rule: the flag, then the
                        // empty guid, then a MacroService lookup, which runs only for nonzero
                        // guids.
                        if (info.TriggerMacroGuid == Guid.Empty) {
                            t.AddErrorResult(MACRO_ISNOT_EMPTY);
                        }
                        else if (!info.ProjectContext.Services.MacroService.Exists(info.TriggerMacroGuid))
                            t.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
                    });
            BusinessRules.AddRule(ruleItem);
        }

        private void AddSoundGuidBusinessRule() {
            var ruleItem =
                new Lambda(SoundGuidProperty,
                    t => {
                        var info = t.Target as TimePieceFunctionInfo;
                        if (info == null)
                            throw new ArgumentNullException("info");
                        if (!info.IsReferenced)
                            return;
                        if (!info.UseSound)
                            return;
                        // The order matches the other guid rules. The error below names
                        // SoundGuidProperty explicitly, which is the same property this rule is
                        // registered on.
                        if (info.SoundGuid == Guid.Empty) {
                            t.AddErrorResult(SOUND_ISNOT_EMPTY);
                        }
                        else if (
                            !info.ProjectContext.Services.AudioService.Exists(info.SoundGuid))
                            t.AddErrorResult(SoundGuidProperty,
                                StringParser.Parse("${res:引用的音频文件不存在}"));
                    });
            BusinessRules.AddRule(ruleItem);
        }

        /// <summary>
        /// The three guid rules depend on IsReferenced, so they are rerun here once the base has
        /// handled the new project context. The address rules do not read IsReferenced and are not
        /// rerun.
        /// </summary>
        protected override void OnReferenced(Hmi.Project.IHmiProject projectContext) {
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(PopupWindowGuidProperty);
            BusinessRules.CheckRules(TriggerMacroGuidProperty);
            BusinessRules.CheckRules(SoundGuidProperty);
        }

        /// <summary>
        /// Once the object is unreferenced, each guid rule returns early without a result, so
        /// rerunning them drops any errors they reported while the object was referenced.
        /// </summary>
        protected override void OnUnReferenced() {
            base.OnUnReferenced();
            BusinessRules.CheckRules(PopupWindowGuidProperty);
            BusinessRules.CheckRules(TriggerMacroGuidProperty);
            BusinessRules.CheckRules(SoundGuidProperty);
        }

        /// <summary>
        /// Each entry pairs a guid property with its Use flag and the kind of library it points
        /// into: audio for the sound, macro for the trigger macro, and an HMI window for the popup.
        /// </summary>
        protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations) {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(SoundGuidProperty, UseSoundProperty, Hmi.Reference.ReferenceTypes.AudioLib));
            referenceRelations.Add(new ReferenceRelationInfo(TriggerMacroGuidProperty, UseTriggerMacroProperty, Hmi.Reference.ReferenceTypes.MacroLib));
            referenceRelations.Add(new ReferenceRelationInfo(PopupWindowGuidProperty, UsePopupWindowProperty, Hmi.Reference.ReferenceTypes.HMIWindow));
        }


        /// <summary>
        /// A guid counts as effective only while its flag is on. For example, SoundGuid with
        /// UseSound false gives false. Every other property, including both addresses, is decided
        /// by the base.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property) {
            if (property == SoundGuidProperty) return UseSound;
            if (property == TriggerMacroGuidProperty) return UseTriggerMacro;
            if (property == PopupWindowGuidProperty) return UsePopupWindow;
            return base.IsPropertyEffective(property);
        }
        #endregion

        /// <summary>
        /// 作为子对象工厂
        /// </summary>
        /// <param name="timePieceFunctionInfoDto"></param>
        /// <returns></returns>
        public static TimePieceFunctionInfo FetchAsChild(TimePieceFunctionInfoDto timePieceFunctionInfoDto) {
            // DataPortal.FetchChild runs Child_Fetch with this DTO, so a null DTO ends in the
            // ArgumentNullException thrown there.
            return DataPortal.FetchChild<TimePieceFunctionInfo>(timePieceFunctionInfoDto);
        }

        #region data access methods

        /// <summary>
        /// Child_Create does not run on fetch, so every value, including both address children,
        /// must come from the DTO or be created here. BypassPropertyChecks keeps the rules from
        /// running on each assignment.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(TimePieceFunctionInfoDto timePieceFunctionInfoDto) {
            if (timePieceFunctionInfoDto == null) {
                throw new ArgumentNullException("timePieceFunctionInfoDto");
            }
            using (BypassPropertyChecks) {
                UseBuzzer = timePieceFunctionInfoDto.UseBuzzer;
                BuzzerDuration = timePieceFunctionInfoDto.BuzzerDuration;
                UseSound = timePieceFunctionInfoDto.UseSound;
                SoundGuid = timePieceFunctionInfoDto.SoundGuid;
                UseTriggerMacro = timePieceFunctionInfoDto.UseTriggerMacro;
                TriggerMacroGuid = timePieceFunctionInfoDto.TriggerMacroGuid;
                UseNotifyBit = timePieceFunctionInfoDto.UseNotifyBit;
                // When the record has no address, a new one is created as Child_Create does,
                // because Child_Create does not run on fetch and the address rules read it when
                // their Use flag is set.
                if (timePieceFunctionInfoDto.NotifyBitAddress != null) {
                    NotifyBitAddress = AddressInfo.FetchAsChild(timePieceFunctionInfoDto.NotifyBitAddress);
                }
                else {
                    NotifyBitAddress = AddressInfo.CreateAsChild();
                    NotifyBitAddress.AddressType = Hmi.Address.AddressType.Bit;
                }
                // BitValue is rebuilt from its DTO form with FromDto.
                BitValue = timePieceFunctionInfoDto.BitValue.FromDto();
                UseNotifyWord = timePieceFunctionInfoDto.UseNotifyWord;
                if (timePieceFunctionInfoDto.NotifyWordAddress != null) {
                    NotifyWordAddress = AddressInfo.FetchAsChild(timePieceFunctionInfoDto.NotifyWordAddress);
                }
                else {
                    NotifyWordAddress = AddressInfo.CreateAsChild();
                }
                WordValue = timePieceFunctionInfoDto.WordValue;
                UsePopupWindow = timePieceFunctionInfoDto.UsePopupWindow;
                PopupWindowGuid = timePieceFunctionInfoDto.PopupWindowGuid;
            }
        }


        /// <summary>
        /// Save fills the DTO the caller passes in rather than returning a new one. Each field is
        /// written under the same name it is read from in Child_Fetch.
        /// </summary>
        public void Save(TimePieceFunctionInfoDto timePieceFunctionInfoDto) {
            if (timePieceFunctionInfoDto == null) {
                throw new ArgumentNullException("timePieceFunctionInfoDto");
            }
            timePieceFunctionInfoDto.UseBuzzer = UseBuzzer;
            timePieceFunctionInfoDto.BuzzerDuration = BuzzerDuration;
            timePieceFunctionInfoDto.UseSound = UseSound;
            timePieceFunctionInfoDto.SoundGuid = SoundGuid;
            timePieceFunctionInfoDto.UseTriggerMacro = UseTriggerMacro;
            timePieceFunctionInfoDto.TriggerMacroGuid = TriggerMacroGuid;
            timePieceFunctionInfoDto.UseNotifyBit = UseNotifyBit;
            if (NotifyBitAddress != null) {
                // An address DTO that already exists is reused and overwritten by
                // AddressInfo.Save, and a missing one is created first. When NotifyBitAddress is
                // null, the DTO's address is left as it was.
                if (timePieceFunctionInfoDto.NotifyBitAddress == null) {
                    timePieceFunctionInfoDto.NotifyBitAddress = new AddressInfoDto();
                }
                NotifyBitAddress.Save(timePieceFunctionInfoDto.NotifyBitAddress);
            }
            // BitValue is converted to its DTO form with ToDto, the counterpart of FromDto in
            // Child_Fetch.
            timePieceFunctionInfoDto.BitValue = BitValue.ToDto();
            timePieceFunctionInfoDto.UseNotifyWord = UseNotifyWord;
            if (NotifyWordAddress != null) {
                // The word address follows the same pattern: the existing DTO address is reused, a
                // missing one is created, and the DTO is left as it was when NotifyWordAddress is
                // null.
                if (timePieceFunctionInfoDto.NotifyWordAddress == null) {
                    timePieceFunctionInfoDto.NotifyWordAddress = new AddressInfoDto();
                }
                NotifyWordAddress.Save(timePieceFunctionInfoDto.NotifyWordAddress);
            }
            timePieceFunctionInfoDto.WordValue = WordValue;
            timePieceFunctionInfoDto.UsePopupWindow = UsePopupWindow;
            timePieceFunctionInfoDto.PopupWindowGuid = PopupWindowGuid;
        }
        #endregion
    }
}
