/*
 * Holds one PLC-driven control entry as a CSLA child business object. ControlType picks which of
 * four trigger-condition children is active and which of the macro, audio, window and address
 * settings count; the other settings stay stored but are not checked. Instances come from
 * CreateAsChild, which fills in defaults, or FetchAsChild, which loads a DTO and first upgrades an
 * older Version in place; Save writes everything back and stamps Version 2. The rules added in
 * AddBusinessRules check references against project services, and OnReferenced and OnUnReferenced
 * rerun them when the project link changes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;

namespace FenviDor.HMI
{
    /// <summary>
    /// PLC控制信息
    /// </summary>
    [Serializable]
    public class PLCControlInfo : XmlModelBase<PLCControlInfo>, ILocationDescriptor, IPLCControlModel
    {
        #region Properties

        /// <summary>
        /// 获取或设置索引
        /// </summary>
        public byte Index
        {
            // Every property reads and writes through the CSLA field manager using the
            // PropertyInfo fields registered at the end of the class, so each set raises change
            // notification and runs the rules tied to that property. Index is a byte, so it holds
            // 0 to 255.
            get { return GetProperty(IndexProperty); }
            set { SetProperty(IndexProperty, value); }
        }

        /// <summary>
        /// 获取或设置PLC控制种类
        /// </summary>
        public PLCControlType ControlType
        {
            // ControlType drives most behaviour: which condition CurrentPLCTriggerConditionInfo
            // returns, which rules can report errors, and what IsPropertyEffective answers. The
            // Dependency and affected-property rules rerun the address, macro, audio and window
            // checks whenever it changes.
            get { return GetProperty(ControlTypeProperty); }
            set { SetProperty(ControlTypeProperty, value); }
        }

        /// <summary>
        /// 获取触发器地址
        /// </summary>
        public AddressInfo TriggerAddress
        {
            // The setter is private and the class assigns it only in Child_Create and Child_Fetch,
            // so callers edit the existing AddressInfo in place instead of swapping it.
            get { return GetProperty(TriggerAddressProperty); }
            private set { SetProperty(TriggerAddressProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否仅当打开窗口时生效
        /// </summary>
        public bool IsValidOnOpenWindow
        {
            // When true, EffectiveWindowsId becomes effective and its rule requires a non-empty id
            // that the window manager knows. Changing this flag reruns that rule through the empty
            // lambda in AddEffectiveWindowsIdValidation.
            get { return GetProperty(IsValidOnOpenWindowProperty); }
            set { SetProperty(IsValidOnOpenWindowProperty, value); }
        }

        /// <summary>
        /// 获取或设置生效窗口Id
        /// </summary>
        public Guid EffectiveWindowsId
        {
            // Guid.Empty means no window is chosen. It is reported as WindowCannotBeEmpty only
            // while IsValidOnOpenWindow is true and the object is referenced.
            get { return GetProperty(EffectiveWindowsIdProperty); }
            set { SetProperty(EffectiveWindowsIdProperty, value); }
        }

        /// <summary>
        /// 获取或设置宏ID
        /// </summary>
        public Guid MacroID
        {
            // Checked against the macro service only when ControlType is ProcessMacro. Example:
            // ProcessMacro with Guid.Empty gives MacroCannotBeEmpty, while SoundControl with
            // Guid.Empty gives no error.
            get { return GetProperty(MacroIDProperty); }
            set { SetProperty(MacroIDProperty, value); }
        }

        /// <summary>
        /// 获取宏触发条件
        /// </summary>
        public PLCTriggerConditionInfo ProcessMacroTriggerCondition
        {
            // Child_Create gives this condition, and the other three, a new
            // PLCTriggerConditionInfo. Child_Fetch replaces it only when the DTO carries one.
            get { return GetProperty(ProcessMacroTriggerConditionProperty); }
            private set { SetProperty(ProcessMacroTriggerConditionProperty, value); }
        }

        /// <summary>
        /// 获取或设置背光灯显示种类
        /// </summary>
        public BGLightDisplay BGLightDisplayType
        {
            get { return GetProperty(BGLightDisplayTypeProperty); }
            set { SetProperty(BGLightDisplayTypeProperty, value); }
        }

        /// <summary>
        /// 获取背光灯触发条件
        /// </summary>
        public PLCTriggerConditionInfo BGLightControlTriggerCondition
        {
            // CurrentPLCTriggerConditionInfo returns this condition for BGLightControl, and its
            // Condition value decides whether TriggerAddress counts as effective.
            get { return GetProperty(BGLightControlTriggerConditionProperty); }
            private set { SetProperty(BGLightControlTriggerConditionProperty, value); }
        }

        /// <summary>
        /// 获取或设置仅进入页面时设置背灯
        /// </summary>
        public bool IsOpenBGLight
        {
            get { return GetProperty(IsOpenBGLightProperty); }
            set { SetProperty(IsOpenBGLightProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否退出页面时执行：清除地址
        /// </summary>
        public bool IsClearAddressWhenChangePage
        {
            get { return GetProperty(IsClearAddressWhenChangePageProperty); }
            set { SetProperty(IsClearAddressWhenChangePageProperty, value); }
        }

        /// <summary>
        /// 获取或设置蜂鸣时间
        /// </summary>
        public int BuzzerTime
        {
            // Child_Create sets this to 1, and Child_Fetch takes the DTO value unchanged. No rule
            // in this class limits the range.
            get { return GetProperty(BuzzerTimeProperty); }
            set { SetProperty(BuzzerTimeProperty, value); }
        }

        /// <summary>
        /// 获取或设置声音Id
        /// </summary>
        public Guid AudioID
        {
            // Validated only when ControlType is SoundControl and SelectedAudioType is
            // SelectAudio. The "not found" error is attached to AudioIDProperty explicitly, while
            // the empty-id error goes to the rule's primary property, which is also AudioID.
            get { return GetProperty(AudioIDProperty); }
            set { SetProperty(AudioIDProperty, value); }
        }

        /// <summary>
        /// 获取或设置声音类型
        /// </summary>
        public AudioType SelectedAudioType
        {
            // Changing the audio type reruns the AudioID rule, because the empty lambda in
            // AddSelectedAudioTypeValidation lists AudioIDProperty as affected.
            get { return GetProperty(SelectedAudioTypeProperty); }
            set { SetProperty(SelectedAudioTypeProperty, value); }
        }

        /// <summary>
        /// 获取声音触发条件
        /// </summary>
        public PLCTriggerConditionInfo SoundControlTriggerCondition
        {
            // Returned by CurrentPLCTriggerConditionInfo for SoundControl, and consulted by
            // IsPropertyEffective for TriggerAddress in that mode.
            get { return GetProperty(SoundControlTriggerConditionProperty); }
            private set { SetProperty(SoundControlTriggerConditionProperty, value); }
        }

        /// <summary>
        /// 获取或设置打印窗口来源
        /// </summary>
        public PrintWindowSource SelectedPrintWindowSource
        {
            // Picks which print target is required under PrintScreen. ControlByRegister makes
            // PrintAddress need a non-empty abbreviation, and AppointWindow makes PrintWindowsId
            // need an existing window.
            get { return GetProperty(SelectedPrintWindowSourceProperty); }
            set { SetProperty(SelectedPrintWindowSourceProperty, value); }
        }

        /// <summary>
        /// 获取地址
        /// </summary>
        public AddressInfo PrintAddress
        {
            // Child_Create makes this a Word address with Normal speed, unlike TriggerAddress,
            // whose address type is left at its default.
            get { return GetProperty(PrintAddressProperty); }
            private set { SetProperty(PrintAddressProperty, value); }
        }

        /// <summary>
        /// 获取或设置窗口Id
        /// </summary>
        public Guid PrintWindowsId
        {
            // Validated only under PrintScreen with AppointWindow. Its messages come from resource
            // keys parsed by StringParser, not from PLCControlModelChecker.
            get { return GetProperty(PrintWindowsIdProperty); }
            set { SetProperty(PrintWindowsIdProperty, value); }
        }

        /// <summary>
        /// 获取或设置打印机编号
        /// </summary>
        public int PrinterID
        {
            get { return GetProperty(PrinterIDProperty); }
            set { SetProperty(PrinterIDProperty, value); }
        }

        /// <summary>
        /// 获取或设置缩放时间
        /// </summary>
        public float ZoomOutTime
        {
            // Child_Create sets this float to 1, and Save writes it back unchanged.
            get { return GetProperty(ZoomOutTimeProperty); }
            set { SetProperty(ZoomOutTimeProperty, value); }
        }

        /// <summary>
        /// 获取或设置打印页面类型
        /// </summary>
        public PrintPageType SelectedPrintPageType
        {
            get { return GetProperty(SelectedPrintPageTypeProperty); }
            set { SetProperty(SelectedPrintPageTypeProperty, value); }
        }

        /// <summary>
        /// 获取或设置打印方向
        /// </summary>
        public PrintDirection SelectedPrintDirection
        {
            get { return GetProperty(SelectedPrintDirectionProperty); }
            set { SetProperty(SelectedPrintDirectionProperty, value); }
        }

        /// <summary>
        /// 获取打印触发条件
        /// </summary>
        public PLCTriggerConditionInfo PrintScreenTriggerCondition
        {
            // When an older DTO below Version 1 is loaded, its Condition is forced to BitStatus
            // before this child is built from it.
            get { return GetProperty(PrintScreenTriggerConditionProperty); }
            private set { SetProperty(PrintScreenTriggerConditionProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否自动退纸
        /// </summary>
        public bool IsAutomaticpaper
        {
            get { return GetProperty(IsAutomaticpaperProperty); }
            set { SetProperty(IsAutomaticpaperProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否打印文本
        /// </summary>
        public bool IsPrintText
        {
            get { return GetProperty(IsPrintTextProperty); }
            set { SetProperty(IsPrintTextProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否打印手表
        /// </summary>
        public bool IsPrintWatch
        {
            get { return GetProperty(IsPrintWatchProperty); }
            set { SetProperty(IsPrintWatchProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否打印图表
        /// </summary>
        public bool IsPrintChart
        {
            get { return GetProperty(IsPrintChartProperty); }
            set { SetProperty(IsPrintChartProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否打印位图
        /// </summary>
        public bool IsPrintAllBitmap
        {
            get { return GetProperty(IsPrintAllBitmapProperty); }
            set { SetProperty(IsPrintAllBitmapProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否打印矢量
        /// </summary>
        public bool IsPrintAllVector
        {
            get { return GetProperty(IsPrintAllVectorProperty); }
            set { SetProperty(IsPrintAllVectorProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否打印背景
        /// </summary>
        public bool IsPrintBackgroud
        {
            get { return GetProperty(IsPrintBackgroudProperty); }
            set { SetProperty(IsPrintBackgroudProperty, value); }
        }

        /// <summary>
        /// 获取触发器位地址
        /// </summary>
        public AddressInfo TriggerBitAddress
        {
            // Created from the bit-address DTO template, and required to have a non-empty
            // abbreviation when ControlType is CaptureScreen. In that mode it is also the only
            // effective trigger address besides TriggerAddress.
            get { return GetProperty(TriggerBitAddressProperty); }
            private set { SetProperty(TriggerBitAddressProperty, value); }
        }

        /// <summary>
        /// 获取或设置触发方式
        /// </summary>
        public TriggerMode TriggerMode
        {
            // Converted to and from its DTO form by fully qualified static calls on
            // TriggerModeExtension in Child_Fetch and Save.
            get { return GetProperty(TriggerModeProperty); }
            set { SetProperty(TriggerModeProperty, value); }
        }

        /// <summary>
        /// 获取或设置自动清零
        /// </summary>
        public bool AutoReset
        {
            get { return GetProperty(AutoResetProperty); }
            set { SetProperty(AutoResetProperty, value); }
        }

        /// <summary>
        /// 获取或设置扩展类型
        /// </summary>
        public SwitchExtendedMemoryType ExtendedMemoryType
        {
            get { return GetProperty(ExtendedMemoryTypeProperty); }
            set { SetProperty(ExtendedMemoryTypeProperty, value); }
        }

        /// <summary>
        /// 获取或设置窗口编号类型
        /// </summary>
        public CaptureWindowIdType CaptureWindowIdType
        {
            // This setting only matters under CaptureScreen. PlcWindow makes CaptureWindowAddress
            // required, and SelectedWindow makes WindowId required. Dependency rules rerun both
            // checks whenever it changes.
            get { return GetProperty(CaptureWindowIdTypeProperty); }
            set { SetProperty(CaptureWindowIdTypeProperty, value); }
        }

        /// <summary>
        /// 获取或设置截取窗口编号地址
        /// </summary>
        public AddressInfo CaptureWindowAddress
        {
            // Unlike the other address properties, this one has a public setter, so a caller can
            // replace the child. The new value must not be null, because its rule reads
            // Abbreviation directly.
            get { return GetProperty(CaptureWindowAddressProperty); }
            set { SetProperty(CaptureWindowAddressProperty, value); }
        }

        /// <summary>
        /// 获取或设置窗口Id
        /// </summary>
        public Guid WindowId
        {
            // Checked only under CaptureScreen with SelectedWindow, and only while a
            // ProjectContext is present. Existence is tested with WindowType.Basic.
            get { return GetProperty(WindowIdProperty); }
            set { SetProperty(WindowIdProperty, value); }
        }

        /// <summary>
        /// 获取当前PLC触发控制的PLC触发条件信息
        /// </summary>
        public PLCTriggerConditionInfo CurrentPLCTriggerConditionInfo
        {
            get
            {
                // Only the four condition-bearing types map to a child. CaptureScreen, or any
                // other value, reaches the default branch and yields null, so callers must handle
                // null. Example: ControlType = SoundControl returns SoundControlTriggerCondition,
                // while ControlType = CaptureScreen returns null.
                switch (ControlType)
                {
                    case PLCControlType.BGLightControl:
                        return BGLightControlTriggerCondition;
                    case PLCControlType.ProcessMacro:
                        return ProcessMacroTriggerCondition;
                    case PLCControlType.SoundControl:
                        return SoundControlTriggerCondition;
                    case PLCControlType.PrintScreen:
                        return PrintScreenTriggerCondition;
                    default:
                        return null;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// 检查数据合法性
        /// </summary>
        public void CheckRules()
        {
            // Runs every rule for the object, then raises a property-changed notification with no
            // specific name, so bound views refresh all values and error markers at once.
            BusinessRules.CheckRules();
            OnUnknownPropertyChanged();
        }

        #region Creation

        /// <summary>
        /// 构造函数
        /// </summary>
        private PLCControlInfo()
        { }

        /// <summary>
        /// 创建
        /// </summary>
        /// <returns>PLCControlInfo</returns>
        public static PLCControlInfo CreateAsChild()
        {
            // Goes through DataPortal.CreateChild, which calls Child_Create below. The private
            // constructor keeps this and FetchAsChild as the only ways to build an instance.
            return DataPortal.CreateChild<PLCControlInfo>();
        }

        /// <summary>
        /// 创建
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks keeps rules from running while the children are still being
            // assigned. For example, the capture-window rule reads
            // CaptureWindowAddress.Abbreviation and would hit a null address if it ran before the
            // last line of this block.
            using (BypassPropertyChecks)
            {
                BuzzerTime = 1;
                ZoomOutTime = 1;
                ProcessMacroTriggerCondition = PLCTriggerConditionInfo.CreateAsChild();
                BGLightControlTriggerCondition = PLCTriggerConditionInfo.CreateAsChild();
                SoundControlTriggerCondition = PLCTriggerConditionInfo.CreateAsChild();
                PrintScreenTriggerCondition = PLCTriggerConditionInfo.CreateAsChild();
                TriggerAddress = AddressInfo.CreateAsChild();
                // Speed is set on the new child after creation. The trigger address type is left
                // at whatever AddressInfo.CreateAsChild produces.
                TriggerAddress.Speed = SpeedType.Normal;
                PrintAddress = AddressInfo.CreateAsChild();
                PrintAddress.AddressType = AddressType.Word;
                PrintAddress.Speed = SpeedType.Normal;
                // The bit and word templates from AddressInfoDto are loaded through FetchAsChild,
                // so both capture-related addresses start with the right address kind. Save uses
                // the same templates when the DTO lacks these children.
                TriggerBitAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetBitAddress());
                CaptureWindowAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
            }
            // Called only after every child exists, so any processing in the base class sees a
            // fully populated object.
            base.Child_Create();
        }
        #endregion

        #region Checking Rules

        /// <summary>
        /// 增加检查规则
        /// </summary>
       protected override void AddBusinessRules()
        {
            // The empty lambdas registered by the Add*Validation helpers only list affected
            // properties. Changing ControlType, SelectedAudioType, SelectedPrintWindowSource or
            // IsValidOnOpenWindow therefore reruns the checks on AudioID, MacroID, PrintAddress,
            // PrintWindowsId and EffectiveWindowsId.
            base.AddBusinessRules();
            AddControlTypeValidation();
            AddMacroIDValidation();
            AddSelectedAudioTypeValidation();
            AddAudioIDValidation();
            AddSelectedPrintWindowSourceValidation();
            AddPrintAddressValidation();
            AddEffectiveWindowsIdValidation();
            AddPrintWindowsIdValidation();
            // A Dependency reruns the second property's rules whenever the first changes. Example:
            // switching ControlType to CaptureScreen while TriggerBitAddress has an empty
            // abbreviation flags TriggerBitAddress at once, without the user touching it.
            BusinessRules.AddRule(new Dependency(ControlTypeProperty, TriggerBitAddressProperty));
            BusinessRules.AddRule(new Dependency(ControlTypeProperty, CaptureWindowAddressProperty));
            BusinessRules.AddRule(new Dependency(CaptureWindowIdTypeProperty, CaptureWindowAddressProperty));
            BusinessRules.AddRule(new Dependency(ControlTypeProperty, WindowIdProperty));
            BusinessRules.AddRule(new Dependency(CaptureWindowIdTypeProperty, WindowIdProperty));
            AddTriggerBitAddressRule();
            AddCaptureWindowAddressRule();
           AddWindowIdRule();
        }

        /// <summary>
        /// Unlike the macro, audio and window rules below, this rule gates on ProjectContext being
        /// non-null rather than on IsReferenced. It reports only under CaptureScreen with
        /// SelectedWindow: Guid.Empty gives CaptureWindowCannotBeEmpty, and an id not found as a
        /// Basic window gives CaptureWindowNotExsit.
        /// </summary>
        private void AddWindowIdRule()
        {
            var businessRule = new Lambda(WindowIdProperty, t =>
               {
                   var info = (PLCControlInfo)t.Target;
                   if (info.ProjectContext != null && info.ControlType == PLCControlType.CaptureScreen && info.CaptureWindowIdType == CaptureWindowIdType.SelectedWindow)
                   {
                       if (info.WindowId == Guid.Empty)
                       {
                           t.AddErrorResult(PLCControlModelChecker.CaptureWindowCannotBeEmpty);
                       }
                       else if (!info.ProjectContext.Services.WindowService.WindowManager.Exists(WindowType.Basic, info.WindowId))
                       {
                           t.AddErrorResult(PLCControlModelChecker.CaptureWindowNotExsit);
                       }
                   }
               });
            BusinessRules.AddRule(businessRule);
        }

        /// <summary>
        /// Needs no project context, so it reports even when the object is not referenced. Under
        /// CaptureScreen with PlcWindow, a null or empty abbreviation yields the address warning
        /// from the resource string.
        /// </summary>
        private void AddCaptureWindowAddressRule()
        {
            var businessRule = new Lambda(CaptureWindowAddressProperty, t =>
            {
                var info = (PLCControlInfo)t.Target;
                if (info.ControlType == PLCControlType.CaptureScreen && info.CaptureWindowIdType == CaptureWindowIdType.PlcWindow)
                {
                    if (string.IsNullOrEmpty(info.CaptureWindowAddress.Abbreviation))
                    {
                        t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.AddressWarning}"));
                    }
                }
            });
            BusinessRules.AddRule(businessRule);
        }

        /// <summary>
        /// Like the capture-window address rule, this rule uses no project context. Under any
        /// CaptureScreen configuration, a missing abbreviation on the bit address yields the
        /// address warning. Other control types never report here.
        /// </summary>
        private void AddTriggerBitAddressRule()
        {
            var businessRule = new Lambda(TriggerBitAddressProperty, t =>
               {
                   var info = (PLCControlInfo)t.Target;
                   if (info.ControlType == PLCControlType.CaptureScreen)
                   {
                       if (string.IsNullOrEmpty(info.TriggerBitAddress.Abbreviation))
                       {
                           t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.AddressWarning}"));
                       }
                   }
               });
            BusinessRules.AddRule(businessRule);
        }

        /// <summary>
        /// The empty body does no checking; registering the rule only serves to rerun the AudioID,
        /// MacroID and PrintAddress rules when ControlType changes.
        /// </summary>
        private void AddControlTypeValidation()
        {
            // 控制方式
            var businessRule = new Lambda(ControlTypeProperty, _ => { });
            businessRule.AffectedProperties.Add(AudioIDProperty);
            businessRule.AffectedProperties.Add(MacroIDProperty);
            businessRule.AffectedProperties.Add(PrintAddressProperty);
            BusinessRules.AddRule(businessRule);
        }

        /// <summary>
        /// The empty body only links SelectedAudioType to the AudioID check, so choosing
        /// SelectAudio immediately validates the audio id.
        /// </summary>
        private void AddSelectedAudioTypeValidation()
        {
            // 声音类型
            var businessRule = new Lambda(SelectedAudioTypeProperty, _ => { });
            businessRule.AffectedProperties.Add(AudioIDProperty);
            BusinessRules.AddRule(businessRule);
        }

        /// <summary>
        /// The empty body only reruns the PrintWindowsId and PrintAddress checks when the window
        /// source changes. For example, switching to ControlByRegister flags an empty print address
        /// at once.
        /// </summary>
        private void AddSelectedPrintWindowSourceValidation()
        {
            // 打印窗口来源
            var businessRule = new Lambda(SelectedPrintWindowSourceProperty, _ => { });
            businessRule.AffectedProperties.Add(PrintWindowsIdProperty);
            businessRule.AffectedProperties.Add(PrintAddressProperty);
            BusinessRules.AddRule(businessRule);
        }

        /// <summary>
        /// Throws if the rule target is not a PLCControlInfo. It returns without error while the
        /// object is unreferenced, so an empty or missing macro is reported only once the project
        /// link exists.
        /// </summary>
        private void AddMacroIDValidation()
        {
            // 引用的宏库元素
            var businessRule = new Lambda(MacroIDProperty, t =>
            {
                var info = t.Target as PLCControlInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }
                if (!info.IsReferenced)
                {
                    return;
                }

                if (info.ControlType == PLCControlType.ProcessMacro)
                {
                    if (info.MacroID == Guid.Empty)
                    {
                        var errorMessage = PLCControlModelChecker.MacroCannotBeEmpty;
                        t.AddErrorResult(errorMessage);
                    }
                    else if (!info.ProjectContext.Services.MacroService.Exists(info.MacroID))
                    {
                        t.AddErrorResult(PLCControlModelChecker.MacroNotExsit);
                    }
                }
            });
            BusinessRules.AddRule(businessRule);
        }

        /// <summary>
        /// Example: SoundControl with SelectAudio and AudioID = Guid.Empty gives
        /// AudioCannotBeEmpty. A non-empty id unknown to the audio service gives AudioNotExsit.
        /// With any other audio type or control type, no error is reported.
        /// </summary>
        private void AddAudioIDValidation()
        {
            // 引用的音频库元素
            var businessRule = new Lambda(AudioIDProperty, t =>
            {
                var info = t.Target as PLCControlInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }
                if (!info.IsReferenced)
                {
                    return;
                }

                if (info.ControlType == PLCControlType.SoundControl && info.SelectedAudioType == AudioType.SelectAudio)
                {
                    if (info.AudioID == Guid.Empty)
                    {
                        var errorMessage = PLCControlModelChecker.AudioCannotBeEmpty;
                        t.AddErrorResult(errorMessage);
                    }
                    else if (!info.ProjectContext.Services.AudioService.Exists(info.AudioID))
                    {
                        t.AddErrorResult(AudioIDProperty, PLCControlModelChecker.AudioNotExsit);
                    }
                }
            });
            BusinessRules.AddRule(businessRule);
        }

        /// <summary>
        /// This rule has no IsReferenced gate and never touches ProjectContext. It only tests for
        /// an empty abbreviation under PrintScreen with ControlByRegister.
        /// </summary>
        private void AddPrintAddressValidation()
        {
            // 打印窗口地址
            var businessRule = new Lambda(PrintAddressProperty, t =>
            {
                var info = t.Target as PLCControlInfo;
                if (info.ControlType == PLCControlType.PrintScreen
                    && info.SelectedPrintWindowSource == PrintWindowSource.ControlByRegister)
                {
                    if (string.IsNullOrEmpty(info.PrintAddress.Abbreviation))
                    {
                        var errorMessage = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.AddressWarning}");
                        t.AddErrorResult(errorMessage);
                    }
                }
            });
            BusinessRules.AddRule(businessRule);
        }

        /// <summary>
        /// Two rules are registered: an empty one on IsValidOnOpenWindow that only reruns the
        /// window check, and the real EffectiveWindowsId check. That check asks the window manager
        /// without a window type, unlike the WindowId rule.
        /// </summary>
        private void AddEffectiveWindowsIdValidation()
        {
            // 仅打开窗口有效开关
            var businessRule = new Lambda(IsValidOnOpenWindowProperty, _ => { });
            businessRule.AffectedProperties.Add(EffectiveWindowsIdProperty);

            // 仅打开窗口有效下的生效窗口Id
            var effectiveWindowsRule = new Lambda(EffectiveWindowsIdProperty, t =>
            {
                var info = t.Target as PLCControlInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }
                if (!info.IsReferenced)
                {
                    return;
                }

                if (info.IsValidOnOpenWindow)
                {
                    if (info.EffectiveWindowsId == Guid.Empty)
                    {
                        var errorMessage = PLCControlModelChecker.WindowCannotBeEmpty;
                        t.AddErrorResult(errorMessage);
                    }
                    else if (!info.ProjectContext.Services.WindowService.WindowManager.Exists(info.EffectiveWindowsId))
                    {
                        t.AddErrorResult(PLCControlModelChecker.WindowNotExsit);
                    }
                }
            });
            BusinessRules.AddRule(businessRule);
            BusinessRules.AddRule(effectiveWindowsRule);
        }

        /// <summary>
        /// The Dependency on ControlType, together with the affected-property link from
        /// SelectedPrintWindowSource, makes this check rerun when either governing setting changes.
        /// It reports only when referenced and under PrintScreen with AppointWindow.
        /// </summary>
        private void AddPrintWindowsIdValidation()
        {
            // 打印窗口引用
            BusinessRules.AddRule(new Dependency(ControlTypeProperty, PrintWindowsIdProperty));
            var businessRule = new Lambda(PrintWindowsIdProperty, t =>
            {
                var info = t.Target as PLCControlInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }
                if (!info.IsReferenced)
                {
                    return;
                }

                if (info.ControlType == PLCControlType.PrintScreen
                    && info.SelectedPrintWindowSource == PrintWindowSource.AppointWindow)
                {
                    if (info.PrintWindowsId == Guid.Empty)
                    {
                        var errorMessage = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.WindowsIdWarning}");
                        t.AddErrorResult(errorMessage);
                    }
                    else if (!info.ProjectContext.Services.WindowService.WindowManager.Exists(info.PrintWindowsId))
                    {
                        t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:引用的窗口不存在}"));
                    }
                }
            });
            BusinessRules.AddRule(businessRule);
        }

        /// <summary>
        /// 子对象变更时运行的方法
        /// </summary>
        /// <param name="e">子对象变更时传递的参数</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handler runs first. The filter then reacts only to a change of the
            // Condition property on one of the four trigger conditions, including ones that are
            // not currently active. Since IsPropertyEffective for TriggerAddress depends on that
            // Condition, the trigger address reference is refreshed, and listeners are told
            // CurrentPLCTriggerConditionInfo may differ.
            base.OnChildChanged(e);

            if (e.ChildObject!=null && (e.ChildObject == BGLightControlTriggerCondition ||
                e.ChildObject == PrintScreenTriggerCondition ||
                e.ChildObject == SoundControlTriggerCondition ||
                e.ChildObject == ProcessMacroTriggerCondition))
            {
                if (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == PLCTriggerConditionInfo.ConditionProperty.Name)
                {
                    UpdateReference(TriggerAddressProperty);
                    OnPropertyChanged("CurrentPLCTriggerConditionInfo");
                }
            }
        }

        /// <summary>
        /// 当被引用时
        /// </summary>
        /// <param name="projectContext">项目上下文</param>
        protected override void OnReferenced(IHmiProject projectContext)
         {
            // After the base attaches the project, every rule that consults IsReferenced or
            // ProjectContext, plus the two capture-address rules, is rerun so errors reflect the
            // now-available services. PrintAddress is left out, since its rule uses neither.
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(MacroIDProperty);
            BusinessRules.CheckRules(AudioIDProperty);
            BusinessRules.CheckRules(EffectiveWindowsIdProperty);
            BusinessRules.CheckRules(PrintWindowsIdProperty);
            BusinessRules.CheckRules(TriggerBitAddressProperty);
            BusinessRules.CheckRules(WindowIdProperty);
            BusinessRules.CheckRules(CaptureWindowAddressProperty);
        }

        /// <summary>
        /// 当不再被引用时
        /// </summary>
        protected override void OnUnReferenced()
        {
            // The same seven rules rerun after the base detaches. Rules gated on IsReferenced then
            // return early, so their errors clear. Example: an empty MacroID under ProcessMacro
            // stops being reported once unreferenced.
            base.OnUnReferenced();
            BusinessRules.CheckRules(MacroIDProperty);
            BusinessRules.CheckRules(AudioIDProperty);
            BusinessRules.CheckRules(EffectiveWindowsIdProperty);
            BusinessRules.CheckRules(PrintWindowsIdProperty);
            BusinessRules.CheckRules(TriggerBitAddressProperty);
            BusinessRules.CheckRules(WindowIdProperty);
            BusinessRules.CheckRules(CaptureWindowAddressProperty);
        }

        /// <summary>
        /// 初始化引用关系
        /// </summary>
        /// <param name="referenceRelations">引用关系集合</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Each relation pairs a referencing property with the properties that govern it and
            // with the kind of target it points to. TriggerAddress lists only ControlType, while
            // changes to a trigger condition reach it through OnChildChanged instead.
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(TriggerAddressProperty, ControlTypeProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(MacroIDProperty, ControlTypeProperty, ReferenceTypes.MacroLib));
            referenceRelations.Add(new ReferenceRelationInfo(AudioIDProperty, new IPropertyInfo[] { ControlTypeProperty, SelectedAudioTypeProperty }, ReferenceTypes.AudioLib));
            referenceRelations.Add(new ReferenceRelationInfo(EffectiveWindowsIdProperty, IsValidOnOpenWindowProperty, ReferenceTypes.HMIWindow));
            referenceRelations.Add(new ReferenceRelationInfo(PrintWindowsIdProperty, new IPropertyInfo[] { ControlTypeProperty, SelectedPrintWindowSourceProperty }, ReferenceTypes.HMIWindow));
            referenceRelations.Add(new ReferenceRelationInfo(TriggerBitAddressProperty, ControlTypeProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(CaptureWindowAddressProperty, new IPropertyInfo[] { ControlTypeProperty, CaptureWindowIdTypeProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WindowIdProperty, new IPropertyInfo[] { ControlTypeProperty, CaptureWindowIdTypeProperty }, ReferenceTypes.HMIWindow));

        }

        /// <summary>
        /// 检查属性是否生效
        /// </summary>
        /// <param name="property">属性信息</param>
        /// <returns>是否生效</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Mirrors the rule conditions, so a reference counts only when the current
            // configuration uses it. Example: ControlType = SoundControl with SelectedAudioType =
            // SelectAudio makes AudioID effective, while switching to ProcessMacro makes AudioID
            // ineffective and MacroID effective.
            if (property == AudioIDProperty)
            {
                return ControlType == PLCControlType.SoundControl && SelectedAudioType == AudioType.SelectAudio;
            }
            if (property == MacroIDProperty)
            {
                return ControlType == PLCControlType.ProcessMacro;
            }
            if (property == TriggerAddressProperty)
            {
                // The trigger address counts unless the active condition is
                // PLCTriggerConditionType.Condition. Example: BGLightControl whose light condition
                // is Condition returns false, while the same condition under PrintScreen has no
                // effect, because only the print condition is read there.
                switch (ControlType)
                {
                    case PLCControlType.BGLightControl:
                        return BGLightControlTriggerCondition.Condition != PLCTriggerConditionType.Condition;
                    case PLCControlType.PrintScreen:
                        return PrintScreenTriggerCondition.Condition != PLCTriggerConditionType.Condition;
                    case PLCControlType.SoundControl:
                        return SoundControlTriggerCondition.Condition != PLCTriggerConditionType.Condition;
                    case PLCControlType.ProcessMacro:
                        return ProcessMacroTriggerCondition.Condition != PLCTriggerConditionType.Condition;
                    // CaptureScreen, or any type outside the four listed, treats TriggerAddress as
                    // always effective.
                    default:
                        return true;
                }
            }
            if (property == EffectiveWindowsIdProperty)
            {
                return IsValidOnOpenWindow;
            }
            if (property == PrintWindowsIdProperty)
            {
                return ControlType == PLCControlType.PrintScreen && SelectedPrintWindowSource == PrintWindowSource.AppointWindow;
            }
            if (property == TriggerBitAddressProperty)
            {
                return ControlType == PLCControlType.CaptureScreen;
            }
            if (property == CaptureWindowAddressProperty)
            {
                return ControlType == PLCControlType.CaptureScreen && CaptureWindowIdType == CaptureWindowIdType.PlcWindow;
            }
            if (property == WindowIdProperty)
            {
                return ControlType == PLCControlType.CaptureScreen && CaptureWindowIdType ==  CaptureWindowIdType.SelectedWindow;
            }
            // Any property not handled above, such as PrintAddress, falls back to the base answer.
            return base.IsPropertyEffective(property);
        }

        #endregion

        /// <summary>
        /// Returns a fixed label parsed from a resource key, whatever the object's state.
        /// </summary>
        string ILocationDescriptor.Location
        {
            get { return ICSharpCode.Core.StringParser.Parse("${res:条目明细}"); }
        }

        /// <summary>
        /// Each explicit interface member forwards to the public property of the same name,
        /// exposing the concrete child as its interface type.
        /// </summary>
        IWritableAddress IPLCControlModel.TriggerAddress
        {
            get { return TriggerAddress; }
        }

        IPLCTriggerConditionModel IPLCControlModel.BGLightControlTriggerCondition
        {
            get { return BGLightControlTriggerCondition; }
        }

        IPLCTriggerConditionModel IPLCControlModel.ProcessMacroTriggerCondition
        {
            get { return ProcessMacroTriggerCondition; }
        }

        IPLCTriggerConditionModel IPLCControlModel.SoundControlTriggerCondition
        {
            get { return SoundControlTriggerCondition; }
        }

        IWritableAddress IPLCControlModel.TriggerBitAddress
        {
            get { return TriggerBitAddress; }
        }

        IWritableAddress IPLCControlModel.CaptureWindowAddress
        {
            get { return CaptureWindowAddress; }
        }

        #endregion

        #region Fetch
        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="pLCControlInfoDto">Dto</param>
        /// <returns>PLCControlInfo</returns>
        public static PLCControlInfo FetchAsChild(PLCControlInfoDto pLCControlInfoDto)
        {
            // DataPortal.FetchChild constructs the object through the private constructor and then
            // calls Child_Fetch below, not Child_Create.
            return DataPortal.FetchChild<PLCControlInfo>(pLCControlInfoDto);
        }

        /// <summary>
        /// Loads state from the DTO and first changes the caller's DTO object to bring older
        /// versions up to date. A null DTO throws ArgumentNullException.
        /// </summary>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(PLCControlInfoDto pLCControlInfoDto)
        {
            if (pLCControlInfoDto == null)
            {
                throw new ArgumentNullException("pLCControlInfoDto");
            }
            // Example: a Version 0 DTO has its print condition forced to BitStatus, then also
            // falls into the next branch. A Version 1 DTO skips this step.
            if (pLCControlInfoDto.Version < 1 && pLCControlInfoDto.PrintScreenTriggerCondition != null)
            {
                pLCControlInfoDto.PrintScreenTriggerCondition.Condition = PLCTriggerConditionTypeDto.BitStatus;
            }
            // Below Version 2, any stored capture addresses are overwritten with new bit and word
            // templates, so older data always starts capture mode with blank, correctly typed
            // addresses.
            if (pLCControlInfoDto.Version < 2)
            {
                pLCControlInfoDto.TriggerBitAddress = AddressInfoDto.GetBitAddress();
                pLCControlInfoDto.CaptureWindowAddress = AddressInfoDto.GetWordAddress();
            }
            // Rules are bypassed while the object is filled. A child the DTO lacks is not assigned
            // here, and Save's null checks skip such children.
            using (BypassPropertyChecks)
            {
                Index = pLCControlInfoDto.Index;
                // Enum-like values are mapped through FromDto extension calls. Save applies the
                // matching ToDto calls in the same order.
                ControlType = pLCControlInfoDto.ControlType.FromDto();
                if (pLCControlInfoDto.TriggerAddress != null)
                {
                    TriggerAddress = AddressInfo.FetchAsChild(pLCControlInfoDto.TriggerAddress);
                }
                IsValidOnOpenWindow = pLCControlInfoDto.IsValidOnOpenWindow;
                EffectiveWindowsId = pLCControlInfoDto.EffectiveWindowsId;
                MacroID = pLCControlInfoDto.MacroID;
                if (pLCControlInfoDto.ProcessMacroTriggerCondition != null)
                {
                    ProcessMacroTriggerCondition = PLCTriggerConditionInfo.FetchAsChild(pLCControlInfoDto.ProcessMacroTriggerCondition);
                }
                BGLightDisplayType = pLCControlInfoDto.BGLightDisplayType.FromDto();
                if (pLCControlInfoDto.BGLightControlTriggerCondition != null)
                {
                    BGLightControlTriggerCondition = PLCTriggerConditionInfo.FetchAsChild(pLCControlInfoDto.BGLightControlTriggerCondition);
                }
                IsOpenBGLight = pLCControlInfoDto.IsOpenBGLight;
                IsClearAddressWhenChangePage = pLCControlInfoDto.IsClearAddressWhenChangePage;
                BuzzerTime = pLCControlInfoDto.BuzzerTime;
                AudioID = pLCControlInfoDto.AudioID;
                SelectedAudioType = pLCControlInfoDto.SelectedAudioType.FromDto();
                if (pLCControlInfoDto.SoundControlTriggerCondition != null)
                {
                    SoundControlTriggerCondition = PLCTriggerConditionInfo.FetchAsChild(pLCControlInfoDto.SoundControlTriggerCondition);
                }
                SelectedPrintWindowSource = pLCControlInfoDto.SelectedPrintWindowSource.FromDto();
                if (pLCControlInfoDto.PrintAddress != null)
                {
                    PrintAddress = AddressInfo.FetchAsChild(pLCControlInfoDto.PrintAddress);
                }
                PrintWindowsId = pLCControlInfoDto.PrintWindowsId;
                PrinterID = pLCControlInfoDto.PrinterID;
                ZoomOutTime = pLCControlInfoDto.ZoomOutTime;
                SelectedPrintPageType = pLCControlInfoDto.SelectedPrintPageType.FromDto();
                SelectedPrintDirection = pLCControlInfoDto.SelectedPrintDirection.FromDto();
                if (pLCControlInfoDto.PrintScreenTriggerCondition != null)
                {
                    PrintScreenTriggerCondition = PLCTriggerConditionInfo.FetchAsChild(pLCControlInfoDto.PrintScreenTriggerCondition);
                }
                IsAutomaticpaper = pLCControlInfoDto.IsAutomaticpaper;
                IsPrintText = pLCControlInfoDto.IsPrintText;
                IsPrintWatch = pLCControlInfoDto.IsPrintWatch;
                IsPrintChart = pLCControlInfoDto.IsPrintChart;
                IsPrintAllBitmap = pLCControlInfoDto.IsPrintAllBitmap;
                IsPrintAllVector = pLCControlInfoDto.IsPrintAllVector;
                IsPrintBackgroud = pLCControlInfoDto.IsPrintBackgroud;
                if (pLCControlInfoDto.TriggerBitAddress != null)
                {
                    TriggerBitAddress = AddressInfo.FetchAsChild(pLCControlInfoDto.TriggerBitAddress);
                }
                // Uses the fully qualified extension class as a static call rather than extension
                // syntax.
                TriggerMode = FenviDor.Hmi.TriggerModeExtension.FromDto(pLCControlInfoDto.TriggerMode);
                AutoReset = pLCControlInfoDto.AutoReset;
                CaptureWindowIdType = pLCControlInfoDto.CaptureWindowIdType.FromDto();
                ExtendedMemoryType = pLCControlInfoDto.ExtendedMemoryType.FromDto();
                if (pLCControlInfoDto.CaptureWindowAddress != null)
                {
                    CaptureWindowAddress = AddressInfo.FetchAsChild(pLCControlInfoDto.CaptureWindowAddress);
                }
                WindowId = pLCControlInfoDto.WindowId;
           }
        }
        #endregion

        #region Save
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="pLCControlInfoDto">Dto</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="pLCControlInfoDto"/> is <c>null</c>.</exception>
        public void Save(PLCControlInfoDto pLCControlInfoDto)
        {
            // Writes into a caller-supplied DTO and reuses any child DTOs it already holds,
            // creating new ones only when they are null. A null DTO throws ArgumentNullException.
            if (pLCControlInfoDto == null)
            {
                throw new ArgumentNullException("pLCControlInfoDto");
            }
            pLCControlInfoDto.Index = Index;
            pLCControlInfoDto.ControlType = ControlType.ToDto();
            if (TriggerAddress != null)
            {
                if (pLCControlInfoDto.TriggerAddress == null)
                {
                    pLCControlInfoDto.TriggerAddress = new AddressInfoDto();
                }
                TriggerAddress.Save(pLCControlInfoDto.TriggerAddress);
            }
            pLCControlInfoDto.IsValidOnOpenWindow = IsValidOnOpenWindow;
            pLCControlInfoDto.EffectiveWindowsId = EffectiveWindowsId;
            pLCControlInfoDto.MacroID = MacroID;
            if (ProcessMacroTriggerCondition != null)
            {
                if (pLCControlInfoDto.ProcessMacroTriggerCondition == null)
                {
                    pLCControlInfoDto.ProcessMacroTriggerCondition = new PLCTriggerConditionInfoDto();
                }
                ProcessMacroTriggerCondition.Save(pLCControlInfoDto.ProcessMacroTriggerCondition);
            }
            pLCControlInfoDto.BGLightDisplayType = BGLightDisplayType.ToDto();
            if (BGLightControlTriggerCondition != null)
            {
                if (pLCControlInfoDto.BGLightControlTriggerCondition == null)
                {
                    pLCControlInfoDto.BGLightControlTriggerCondition = new PLCTriggerConditionInfoDto();
                }
                BGLightControlTriggerCondition.Save(pLCControlInfoDto.BGLightControlTriggerCondition);
            }
            pLCControlInfoDto.IsOpenBGLight = IsOpenBGLight;
            pLCControlInfoDto.IsClearAddressWhenChangePage = IsClearAddressWhenChangePage;
            pLCControlInfoDto.BuzzerTime = BuzzerTime;
            pLCControlInfoDto.AudioID = AudioID;
            pLCControlInfoDto.SelectedAudioType = SelectedAudioType.ToDto();
            if (SoundControlTriggerCondition != null)
            {
                if (pLCControlInfoDto.SoundControlTriggerCondition == null)
                {
                    pLCControlInfoDto.SoundControlTriggerCondition = new PLCTriggerConditionInfoDto();
                }
                SoundControlTriggerCondition.Save(pLCControlInfoDto.SoundControlTriggerCondition);
            }
            pLCControlInfoDto.SelectedPrintWindowSource = SelectedPrintWindowSource.ToDto();
            if (PrintAddress != null)
            {
                if (pLCControlInfoDto.PrintAddress == null)
                {
                    pLCControlInfoDto.PrintAddress = new AddressInfoDto();
                }
                PrintAddress.Save(pLCControlInfoDto.PrintAddress);
            }
            pLCControlInfoDto.PrintWindowsId = PrintWindowsId;
            pLCControlInfoDto.PrinterID = PrinterID;
            pLCControlInfoDto.ZoomOutTime = ZoomOutTime;
            pLCControlInfoDto.SelectedPrintPageType = SelectedPrintPageType.ToDto();
            pLCControlInfoDto.SelectedPrintDirection = SelectedPrintDirection.ToDto();
            if (PrintScreenTriggerCondition != null)
            {
                if (pLCControlInfoDto.PrintScreenTriggerCondition == null)
                {
                    pLCControlInfoDto.PrintScreenTriggerCondition = new PLCTriggerConditionInfoDto();
                }
                PrintScreenTriggerCondition.Save(pLCControlInfoDto.PrintScreenTriggerCondition);
            }
            pLCControlInfoDto.IsAutomaticpaper = IsAutomaticpaper;
            pLCControlInfoDto.IsPrintText = IsPrintText;
            pLCControlInfoDto.IsPrintWatch = IsPrintWatch;
            pLCControlInfoDto.IsPrintChart = IsPrintChart;
            pLCControlInfoDto.IsPrintAllBitmap = IsPrintAllBitmap;
            pLCControlInfoDto.IsPrintAllVector = IsPrintAllVector;
            pLCControlInfoDto.IsPrintBackgroud = IsPrintBackgroud;
            if (TriggerBitAddress != null)
            {
                if (pLCControlInfoDto.TriggerBitAddress == null)
                {
                    // A missing bit or word address DTO is seeded from the same template used at
                    // creation, then overwritten by Save.
                    pLCControlInfoDto.TriggerBitAddress = AddressInfoDto.GetBitAddress();
                }
                TriggerBitAddress.Save(pLCControlInfoDto.TriggerBitAddress);
            }
            pLCControlInfoDto.TriggerMode = FenviDor.Hmi.TriggerModeExtension.ToDto(TriggerMode);
            pLCControlInfoDto.AutoReset = AutoReset;
            pLCControlInfoDto.CaptureWindowIdType = CaptureWindowIdType.ToDto();
            pLCControlInfoDto.ExtendedMemoryType = ExtendedMemoryType.ToDto();
            if (CaptureWindowAddress != null)
            {
                if (pLCControlInfoDto.CaptureWindowAddress == null)
                {
                    pLCControlInfoDto.CaptureWindowAddress = AddressInfoDto.GetWordAddress();
                }
                CaptureWindowAddress.Save(pLCControlInfoDto.CaptureWindowAddress);
            }
            pLCControlInfoDto.WindowId = WindowId;
            // Stamped last, so reloading this DTO skips both upgrade branches in Child_Fetch.
            // Example: a DTO saved here and fetched again keeps its capture addresses instead of
            // having them replaced by templates.
            pLCControlInfoDto.Version = 2;
        }
        #endregion

        #region Property Registrations

        /// <summary>
        /// Static registrations that back every property above. RegisterProperty takes the property
        /// name from each lambda, so renaming a property keeps its registration in step.
        /// </summary>
        public static readonly PropertyInfo<byte> IndexProperty = RegisterProperty<byte>(c => c.Index);
        public static readonly PropertyInfo<PLCControlType> ControlTypeProperty = RegisterProperty<PLCControlType>(c => c.ControlType);
        public static readonly PropertyInfo<AddressInfo> TriggerAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerAddress);
        public static readonly PropertyInfo<bool> IsValidOnOpenWindowProperty = RegisterProperty<bool>(c => c.IsValidOnOpenWindow);
        public static readonly PropertyInfo<Guid> EffectiveWindowsIdProperty = RegisterProperty<Guid>(c => c.EffectiveWindowsId);
        public static readonly PropertyInfo<Guid> MacroIDProperty = RegisterProperty<Guid>(c => c.MacroID, RelationshipTypes.Child);
        /// <summary>
        /// Condition children registered with RelationshipTypes.Child are tracked by CSLA as
        /// children, so their edits reach OnChildChanged. TriggerAddress is registered without that
        /// flag.
        /// </summary>
        public static readonly PropertyInfo<PLCTriggerConditionInfo> ProcessMacroTriggerConditionProperty = RegisterProperty<PLCTriggerConditionInfo>(c => c.ProcessMacroTriggerCondition, RelationshipTypes.Child);
        public static readonly PropertyInfo<BGLightDisplay> BGLightDisplayTypeProperty = RegisterProperty<BGLightDisplay>(c => c.BGLightDisplayType);
        public static readonly PropertyInfo<PLCTriggerConditionInfo> BGLightControlTriggerConditionProperty = RegisterProperty<PLCTriggerConditionInfo>(c => c.BGLightControlTriggerCondition, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> IsOpenBGLightProperty = RegisterProperty<bool>(c => c.IsOpenBGLight);
        public static readonly PropertyInfo<bool> IsClearAddressWhenChangePageProperty = RegisterProperty<bool>(c => c.IsClearAddressWhenChangePage);
        public static readonly PropertyInfo<int> BuzzerTimeProperty = RegisterProperty<int>(c => c.BuzzerTime);
        public static readonly PropertyInfo<Guid> AudioIDProperty = RegisterProperty<Guid>(c => c.AudioID, RelationshipTypes.Child);
        public static readonly PropertyInfo<AudioType> SelectedAudioTypeProperty = RegisterProperty<AudioType>(c => c.SelectedAudioType);
        public static readonly PropertyInfo<PLCTriggerConditionInfo> SoundControlTriggerConditionProperty = RegisterProperty<PLCTriggerConditionInfo>(c => c.SoundControlTriggerCondition, RelationshipTypes.Child);
        public static readonly PropertyInfo<PrintWindowSource> SelectedPrintWindowSourceProperty = RegisterProperty<PrintWindowSource>(c => c.SelectedPrintWindowSource);
        public static readonly PropertyInfo<AddressInfo> PrintAddressProperty = RegisterProperty<AddressInfo>(c => c.PrintAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<Guid> PrintWindowsIdProperty = RegisterProperty<Guid>(c => c.PrintWindowsId);
        public static readonly PropertyInfo<int> PrinterIDProperty = RegisterProperty<int>(c => c.PrinterID);
        public static readonly PropertyInfo<float> ZoomOutTimeProperty = RegisterProperty<float>(c => c.ZoomOutTime);
        public static readonly PropertyInfo<PrintPageType> SelectedPrintPageTypeProperty = RegisterProperty<PrintPageType>(c => c.SelectedPrintPageType);
        public static readonly PropertyInfo<PrintDirection> SelectedPrintDirectionProperty = RegisterProperty<PrintDirection>(c => c.SelectedPrintDirection);
        public static readonly PropertyInfo<PLCTriggerConditionInfo> PrintScreenTriggerConditionProperty = RegisterProperty<PLCTriggerConditionInfo>(c => c.PrintScreenTriggerCondition, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> IsAutomaticpaperProperty = RegisterProperty<bool>(c => c.IsAutomaticpaper);
        public static readonly PropertyInfo<bool> IsPrintTextProperty = RegisterProperty<bool>(c => c.IsPrintText);
        public static readonly PropertyInfo<bool> IsPrintWatchProperty = RegisterProperty<bool>(c => c.IsPrintWatch);
        public static readonly PropertyInfo<bool> IsPrintChartProperty = RegisterProperty<bool>(c => c.IsPrintChart);
        public static readonly PropertyInfo<bool> IsPrintAllBitmapProperty = RegisterProperty<bool>(c => c.IsPrintAllBitmap);
        public static readonly PropertyInfo<bool> IsPrintAllVectorProperty = RegisterProperty<bool>(c => c.IsPrintAllVector);
        public static readonly PropertyInfo<bool> IsPrintBackgroudProperty = RegisterProperty<bool>(c => c.IsPrintBackgroud);
        /// <summary>
        /// The bit and capture-window addresses are registered as children, like the print address.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TriggerBitAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerBitAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<TriggerMode> TriggerModeProperty = RegisterProperty<TriggerMode>(c => c.TriggerMode);
        public static readonly PropertyInfo<bool> AutoResetProperty = RegisterProperty<bool>(c => c.AutoReset);
        public static readonly PropertyInfo<SwitchExtendedMemoryType> ExtendedMemoryTypeProperty = RegisterProperty<SwitchExtendedMemoryType>(c => c.ExtendedMemoryType);
        public static readonly PropertyInfo<CaptureWindowIdType> CaptureWindowIdTypeProperty = RegisterProperty<CaptureWindowIdType>(c => c.CaptureWindowIdType);
        public static readonly PropertyInfo<AddressInfo> CaptureWindowAddressProperty = RegisterProperty<AddressInfo>(c => c.CaptureWindowAddress, RelationshipTypes.Child);
        /// <summary>
        /// WindowId is registered as a plain Guid value and is governed by ControlType and
        /// CaptureWindowIdType through the Dependency rules and reference relations.
        /// </summary>
        public static readonly PropertyInfo<Guid> WindowIdProperty = RegisterProperty<Guid>(c => c.WindowId);

        #endregion
    }
}
