/*
 * Keeps the settings of one F-key function entry as a CSLA child business object, along with a
 * readable description of it in Content and ShortContent. Most setters store their value and then
 * call SetContent. SetContent branches on Function and the sub-option that applies to it, resolves
 * resource keys through StringParser, writes the joined text into Content and copies it into
 * ShortContent. Two lambda rules check Key and MacroSetting, and dependency rules rerun them when
 * Function or KeyboardFuncType change. Instances come from CreateAsChild, which sets defaults in
 * Child_Create, or from FetchAsChild, which loads a DTO in Child_Fetch. Save writes the same
 * fields back to a DTO.
 */
using FenviDor.Hmi.Components.Parts.SwitchPart;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Reference;
using FenviDor.Macro;
using FenviDor.Reference;
using Torvoto.Core;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard;
using ICSharpCode.Core;
using System.Text;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// F功能键功能信息
    /// </summary>
    [Serializable]
    public class SwitchFKeyFuncInfo : SwitchActionListItemBase<SwitchFKeyFuncInfo>, ISwitchFKeyFuncModel
    {
        #region Property ActionProperty
        /// <summary>
        /// <see cref="Action" type="SwitchActionType"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchActionType> ActionProperty =
            RegisterProperty<SwitchActionType>(c => c.Action);
        /// <summary>
        /// 获取或设置动作(按下弹起切换循环)。
        /// </summary>
        public override SwitchActionType Action
        {
            // Action has no SetContent call in its setter and SetContent never reads it, so
            // changing it leaves Content and ShortContent untouched. It is still carried through
            // Child_Fetch and Save.
            get { return GetProperty(ActionProperty); }
            set { SetProperty(ActionProperty, value); }
        }
        #endregion

        #region Property FunctionProperty
        /// <summary>
        /// <see cref="Function" type="SwitchFunctionType"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty =
            RegisterProperty<SwitchFunctionType>(c => c.Function);
        /// <summary>
        /// 获取或设置功能。
        /// </summary>
        public override SwitchFunctionType Function
        {
            get { return GetProperty(FunctionProperty); }
            set
            {
                SetProperty(FunctionProperty, value);
                // The value must be stored before SetContent runs, because SetContent reads
                // Function back to choose its outer branch. Outside BypassPropertyChecks, a change
                // here also reruns the MacroSetting, KeyboardFuncType and Key rules through the
                // dependencies added in AddBusinessRules.
                SetContent();
            }
        }
        #endregion

        #region Property ContentProperty
        /// <summary>
        /// <see cref="Content" type="string"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<string> ContentProperty =
            RegisterProperty<string>(c => c.Content);
        /// <summary>
        /// 获取或设置触发实质性功能。
        /// </summary>
        public override string Content
        {
            // Content must not call SetContent: SetContent assigns Content through this setter, so
            // such a call would recurse without end. A value written here directly lasts only
            // until one of the rebuilding setters runs again.
            get { return GetProperty(ContentProperty); }
            set
            {
                SetProperty(ContentProperty, value);
            }
        }
        #endregion

        #region Property KeyboardFuncTypeProperty
        /// <summary>
        /// <see cref="KeyboardFuncType" type="SwitchKeyboardFuncType"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchKeyboardFuncType> KeyboardFuncTypeProperty =
            RegisterProperty<SwitchKeyboardFuncType>(c => c.KeyboardFuncType);
        /// <summary>
        /// 获取或设置键盘功能类型。
        /// </summary>
        public SwitchKeyboardFuncType KeyboardFuncType
        {
            get { return GetProperty(KeyboardFuncTypeProperty); }
            set
            {
                SetProperty(KeyboardFuncTypeProperty, value);
                // Chooses the inner branch of the Keyboard case in SetContent. Changing it also
                // reruns the Key rule through the KeyboardFuncType-to-Key dependency, because that
                // rule reads this value.
                SetContent();
            }
        }
        #endregion

        #region Property KeyProperty
        /// <summary>
        /// <see cref="Key" type="string"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<string> KeyProperty =
            RegisterProperty<string>(c => c.Key);
        /// <summary>
        /// 获取或设置键。
        /// </summary>
        public string Key
        {
            get { return GetProperty(KeyProperty); }
            set
            {
                SetProperty(KeyProperty, value);
                // Key appears in the text only in the Unicode keyboard branch. For example, Key
                // "A" gives "<keyboard> <unicode> A", and an empty Key leaves a trailing space
                // after the Unicode label. The Key rule also checks this value.
                SetContent();
            }
        }
        #endregion

        #region Property CursorDirectionProperty
        /// <summary>
        /// <see cref="CursorDirection" type="SwitchCursorDirection"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchCursorDirection> CursorDirectionProperty =
            RegisterProperty<SwitchCursorDirection>(c => c.CursorDirection);
        /// <summary>
        /// 获取或设置光标方向。
        /// </summary>
        public SwitchCursorDirection CursorDirection
        {
            get { return GetProperty(CursorDirectionProperty); }
            set
            {
                SetProperty(CursorDirectionProperty, value);
                // Read only when Function is Keyboard and KeyboardFuncType is MoveCursor. In any
                // other state the rebuild still runs, but the text it produces does not contain
                // the direction.
                SetContent();
            }
        }
        #endregion

        #region Property TextSelectionTypeProperty
        /// <summary>
        /// <see cref="TextSelectionType" type="SwitchTextSelectionType"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchTextSelectionType> TextSelectionTypeProperty =
            RegisterProperty<SwitchTextSelectionType>(c => c.TextSelectionType);
        /// <summary>
        /// 获取或设置选择文本的类型。
        /// </summary>
        public SwitchTextSelectionType TextSelectionType
        {
            get { return GetProperty(TextSelectionTypeProperty); }
            set
            {
                SetProperty(TextSelectionTypeProperty, value);
                // Used only by the SelectText keyboard branch, which appends a word for Begin or
                // End. Any other value leaves that branch's text ending with a space after the
                // SelectText label.
                SetContent();
            }
        }
        #endregion

        #region Property TextManipulationTypeProperty
        /// <summary>
        /// <see cref="TextManipulationType" type="SwitchTextManipulationType"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchTextManipulationType> TextManipulationTypeProperty =
            RegisterProperty<SwitchTextManipulationType>(c => c.TextManipulationType);
        /// <summary>
        /// 获取或设置文本操作的类型。
        /// </summary>
        public SwitchTextManipulationType TextManipulationType
        {
            get { return GetProperty(TextManipulationTypeProperty); }
            set
            {
                SetProperty(TextManipulationTypeProperty, value);
                // Used only by the ManipulateText keyboard branch, which has cases for Copy, Cut,
                // Paste and DeleteRow. An unlisted value leaves just the label and its trailing
                // space.
                SetContent();
            }
        }
        #endregion

        #region Property MapKeyboardFunctionProperty
        /// <summary>
        /// <see cref="MapKeyboardFunction" type="SwitchMapKeyboardFunction"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchMapKeyboardFunction> MapKeyboardFunctionProperty =
            RegisterProperty<SwitchMapKeyboardFunction>(c => c.MapKeyboardFunction);
        /// <summary>
        /// 获取或设置映射键盘键值功能。
        /// </summary>
        public SwitchMapKeyboardFunction MapKeyboardFunction
        {
            get { return GetProperty(MapKeyboardFunctionProperty); }
            set
            {
                SetProperty(MapKeyboardFunctionProperty, value);
                // Used only by the MapKeyboard keyboard branch, which has cases for Forward,
                // Backward, Upward, Downward, Cancel and Return.
                SetContent();
            }
        }
        #endregion

        #region Property MacroSettingProperty
        /// <summary>
        /// <see cref="MacroSetting" type="Guid"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<Guid> MacroSettingProperty =
            RegisterProperty<Guid>(a => a.MacroSetting);
        /// <summary>
        /// 获取或设置所设置的宏Id。
        /// </summary>
        public Guid MacroSetting
        {
            get { return GetProperty(MacroSettingProperty); }
            set
            {
                SetProperty(MacroSettingProperty, value);
                // In SetContent the Guid is read only in the Macro branch, where it is used to
                // look up the macro's name. The macro rule also checks this value, and
                // IsPropertyEffective treats it as effective only while Function is Macro.
                SetContent();
            }
        }
        #endregion

        #region Property DisplayGroupBeginProperty
        /// <summary>
        /// <see cref="DisplayGroupBegin" type="int"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<int> DisplayGroupBeginProperty =
            RegisterProperty<int>(c => c.DisplayGroupBegin);
        /// <summary>
        /// 获取或设置界面组起始索引。
        /// </summary>
        public int DisplayGroupBegin
        {
            // DisplayGroupBegin and DisplayGroupEnd are plain stored values with no SetContent
            // call and no rule here. They only travel through Child_Fetch and Save, and Begin is
            // not compared with End.
            get { return GetProperty(DisplayGroupBeginProperty); }
            set { SetProperty(DisplayGroupBeginProperty, value); }
        }
        #endregion

        #region Property DisplayGroupEndProperty
        /// <summary>
        /// <see cref="DisplayGroupEnd" type="int"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<int> DisplayGroupEndProperty =
            RegisterProperty<int>(c => c.DisplayGroupEnd);
        /// <summary>
        /// 获取或设置界面组结束索引。
        /// </summary>
        public int DisplayGroupEnd
        {
            get { return GetProperty(DisplayGroupEndProperty); }
            set { SetProperty(DisplayGroupEndProperty, value); }
        }
        #endregion

        #region Property SwitchFKeySystemTypeProperty
        /// <summary>
        /// <see cref="SwitchFKeySystemType" type="SwitchFKeySystemType"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchFKeySystemType> SwitchFKeySystemTypeProperty =
            RegisterProperty<SwitchFKeySystemType>(c => c.SwitchFKeySystemType);
        /// <summary>
        /// 获取或设置F键系统操作类型。
        /// </summary>
        public SwitchFKeySystemType SwitchFKeySystemType
        {
            get { return GetProperty(SwitchFKeySystemTypeProperty); }
            set
            {
                SetProperty(SwitchFKeySystemTypeProperty, value);
                // Chooses among the System branches of SetContent. Child_Create sets it to
                // TouchCalibrationIsEnabled, so a newly created entry switched to System starts
                // with the touch calibration text.
                SetContent();
            }
        }
        #endregion

        #region Property ImportExportTypeProperty
        /// <summary>
        /// <see cref="ImportExportType" type="SwitchImportExportType"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchImportExportType> ImportExportTypeProperty =
            RegisterProperty<SwitchImportExportType>(c => c.ImportExportType);
        /// <summary>
        /// 获取或设置导入导出参数类型。
        /// </summary>
        public SwitchImportExportType ImportExportType
        {
            get { return GetProperty(ImportExportTypeProperty); }
            set
            {
                SetProperty(ImportExportTypeProperty, value);
                // Read only when SwitchFKeySystemType is ImportExportIsEnabled. It picks one of
                // four direction texts that go after the System label.
                SetContent();
            }
        }
        #endregion

        #region Property ExtendedMemoryTypeProperty
        /// <summary>
        /// <see cref="ExtendedMemoryType" type="SwitchExtendedMemoryType"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchExtendedMemoryType> ExtendedMemoryTypeProperty =
            RegisterProperty<SwitchExtendedMemoryType>(c => c.ExtendedMemoryType);
        /// <summary>
        /// 获取或设置保存到扩展存储器类型。
        /// </summary>
        public SwitchExtendedMemoryType ExtendedMemoryType
        {
            get { return GetProperty(ExtendedMemoryTypeProperty); }
            set
            {
                SetProperty(ExtendedMemoryTypeProperty, value);
                // Read by both the ExtendedMemoryIsEnabled and Screenshot branches. USB1, USB2 and
                // SD each append their own resource text.
                SetContent();
            }
        }
        #endregion

        #region Property PrintColorTypeProperty
        /// <summary>
        /// <see cref="PrintColorType" type="SwitchPrintColorType"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchPrintColorType> PrintColorTypeProperty =
            RegisterProperty<SwitchPrintColorType>(c => c.PrintColorType);
        /// <summary>
        /// 获取或设置打印颜色模式。
        /// </summary>
        public SwitchPrintColorType PrintColorType
        {
            get { return GetProperty(PrintColorTypeProperty); }
            set
            {
                SetProperty(PrintColorTypeProperty, value);
                // The Print branch of SetContent reads only PrintOrientation. This value, and the
                // scaling, position and content flags that follow, still trigger a rebuild, but
                // the text comes out the same.
                SetContent();
            }
        }
        #endregion

        #region Property PrintScalingProperty
        /// <summary>
        /// <see cref="PrintScaling" type="double"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<double> PrintScalingProperty =
            RegisterProperty<double>(c => c.PrintScaling);
        /// <summary>
        /// 获取或设置打印倍率。
        /// </summary>
        public double PrintScaling
        {
            get { return GetProperty(PrintScalingProperty); }
            set
            {
                SetProperty(PrintScalingProperty, value);
                // Child_Create sets this to 1. The setter stores any double as given and applies
                // no rule to it.
                SetContent();
            }
        }
        #endregion

        #region Property PrintPositionTypeProperty
        /// <summary>
        /// <see cref="PrintPositionType" type="SwitchPrintPositionType"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchPrintPositionType> PrintPositionTypeProperty =
            RegisterProperty<SwitchPrintPositionType>(c => c.PrintPositionType);
        /// <summary>
        /// 获取或设置打印位置类型。
        /// </summary>
        public SwitchPrintPositionType PrintPositionType
        {
            get { return GetProperty(PrintPositionTypeProperty); }
            set
            {
                SetProperty(PrintPositionTypeProperty, value);
                // Child_Create sets this to ObjectCenter. It is stored and serialized but does not
                // appear in Content.
                SetContent();
            }
        }
        #endregion

        #region Property PrintOrientationProperty
        /// <summary>
        /// <see cref="PrintOrientation" type="SwitchPrintOrientation"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<SwitchPrintOrientation> PrintOrientationProperty =
            RegisterProperty<SwitchPrintOrientation>(c => c.PrintOrientation);
        /// <summary>
        /// 获取或设置打印方向类型。
        /// </summary>
        public SwitchPrintOrientation PrintOrientation
        {
            get { return GetProperty(PrintOrientationProperty); }
            set
            {
                SetProperty(PrintOrientationProperty, value);
                // This is the only print option that changes the text. Horizontal or Vertical
                // appends a space and the matching word to the Print label, and any other value
                // leaves the bare label.
                SetContent();
            }
        }
        #endregion

        #region Property AutoPaperFeedIsEnabledProperty
        /// <summary>
        /// <see cref="AutoPaperFeedIsEnabled" type="bool"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<bool> AutoPaperFeedIsEnabledProperty =
            RegisterProperty<bool>(c => c.AutoPaperFeedIsEnabled);
        /// <summary>
        /// 获取或设置打印结束是否执行自动走纸。
        /// </summary>
        public bool AutoPaperFeedIsEnabled
        {
            get { return GetProperty(AutoPaperFeedIsEnabledProperty); }
            set
            {
                SetProperty(AutoPaperFeedIsEnabledProperty, value);
                // Child_Create sets this flag and the five print-content flags below to true, so a
                // new entry prints every kind of content and feeds paper at the end.
                SetContent();
            }
        }
        #endregion

        #region Property TextPrintIsEnabledProperty
        /// <summary>
        /// <see cref="TextPrintIsEnabled" type="bool"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<bool> TextPrintIsEnabledProperty =
            RegisterProperty<bool>(c => c.TextPrintIsEnabled);
        /// <summary>
        /// 获取或设置文字打印是否可以。
        /// </summary>
        public bool TextPrintIsEnabled
        {
            get { return GetProperty(TextPrintIsEnabledProperty); }
            set
            {
                SetProperty(TextPrintIsEnabledProperty, value);
                SetContent();
            }
        }
        #endregion

        #region Property WatchHandPrintIsEnabledProperty
        /// <summary>
        /// <see cref="WatchHandPrintIsEnabled" type="bool"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<bool> WatchHandPrintIsEnabledProperty =
            RegisterProperty<bool>(c => c.WatchHandPrintIsEnabled);
        /// <summary>
        /// 获取或设置表盘打印是否可以。
        /// </summary>
        public bool WatchHandPrintIsEnabled
        {
            get { return GetProperty(WatchHandPrintIsEnabledProperty); }
            set
            {
                SetProperty(WatchHandPrintIsEnabledProperty, value);
                SetContent();
            }
        }
        #endregion

        #region Property TrendChartPrintIsEnabledProperty
        /// <summary>
        /// <see cref="TrendChartPrintIsEnabled" type="bool"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<bool> TrendChartPrintIsEnabledProperty =
            RegisterProperty<bool>(c => c.TrendChartPrintIsEnabled);
        /// <summary>
        /// 获取或设置趋势图打印是否可以。
        /// </summary>
        public bool TrendChartPrintIsEnabled
        {
            get { return GetProperty(TrendChartPrintIsEnabledProperty); }
            set
            {
                SetProperty(TrendChartPrintIsEnabledProperty, value);
                SetContent();
            }
        }
        #endregion

        #region Property BitmapPrintIsEnabledProperty
        /// <summary>
        /// <see cref="BitmapPrintIsEnabled" type="bool"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<bool> BitmapPrintIsEnabledProperty =
            RegisterProperty<bool>(c => c.BitmapPrintIsEnabled);
        /// <summary>
        /// 获取或设置位图打印是否可以。
        /// </summary>
        public bool BitmapPrintIsEnabled
        {
            get { return GetProperty(BitmapPrintIsEnabledProperty); }
            set
            {
                SetProperty(BitmapPrintIsEnabledProperty, value);
                SetContent();
            }
        }
        #endregion

        #region Property VectorPrintIsEnabledProperty
        /// <summary>
        /// <see cref="VectorPrintIsEnabled" type="bool"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<bool> VectorPrintIsEnabledProperty =
            RegisterProperty<bool>(c => c.VectorPrintIsEnabled);
        /// <summary>
        /// 获取或设置矢量图打印是否可以。
        /// </summary>
        public bool VectorPrintIsEnabled
        {
            get { return GetProperty(VectorPrintIsEnabledProperty); }
            set
            {
                SetProperty(VectorPrintIsEnabledProperty, value);
                SetContent();
            }
        }
        #endregion

        #region Property BgColorPrintIsEnabledProperty
        /// <summary>
        /// <see cref="BgColorPrintIsEnabled" type="bool"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<bool> BgColorPrintIsEnabledProperty =
            RegisterProperty<bool>(c => c.BgColorPrintIsEnabled);
        /// <summary>
        /// 获取或设置背景颜色打印是否可以。
        /// </summary>
        public bool BgColorPrintIsEnabled
        {
            get { return GetProperty(BgColorPrintIsEnabledProperty); }
            set
            {
                SetProperty(BgColorPrintIsEnabledProperty, value);
                SetContent();
            }
        }
        #endregion

        #region Property ShortContentProperty
        /// <summary>
        /// <see cref="ShortContent" type="string"/> 的属性路径常量。
        /// </summary>
        public static readonly PropertyInfo<string> ShortContentProperty =
            RegisterProperty<string>(c => c.ShortContent);
        /// <summary>
        /// 获取短内容。
        /// </summary>
        public override string ShortContent
        {
            // SetContent overwrites this with Content at the end of every call, so a value set
            // here lasts only until the next rebuild. Child_Fetch depends on this when it assigns
            // ShortContent last.
            get { return GetProperty(ShortContentProperty); }
            set { SetProperty(ShortContentProperty, value); }
        }
        #endregion

        #region Extended Property

        /// <inheritdoc />
        public override void UpdateContent()
        {
            // Lets outside code rebuild both texts on demand. This matters when data that
            // SetContent reads from outside this object, such as a macro's name or the current HMI
            // configuration, may have changed since the last rebuild.
            this.SetContent();
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override bool CanReadProperty(IPropertyInfo property)
        {
            // Returning true for every property makes CSLA skip its per-property read
            // authorization checks, so getters never fail on permission.
            return true;
        }

        /// <inheritdoc />
        public override bool CanWriteProperty(IPropertyInfo property)
        {
            // Returning true for every property lets every setter write without authorization
            // checks; only the validation rules below can flag a value.
            return true;
        }

        /// <summary>
        /// 添加业务规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The base rules are added first, and this type's rules are added on top of them.
            base.AddBusinessRules();
            // 功能设置时，触发更新宏列表
            BusinessRules.AddRule(new Dependency(FunctionProperty, MacroSettingProperty));
            // The dependency just added reruns this macro rule each time Function changes, so
            // switching to or away from Macro re-evaluates whether a macro is missing.
            AddMacroSettingRule();
            // Function is one of the inputs to the Key rule, so changing it reruns the
            // KeyboardFuncType and Key rules. For example, moving Function from Keyboard to Macro
            // clears an earlier empty-Key error.
            BusinessRules.AddRule(new Dependency(FunctionProperty, KeyboardFuncTypeProperty, KeyProperty));
            // The Key rule also reads KeyboardFuncType, so changing it must recheck Key as well.
            // Leaving Unicode then drops the empty-Key error.
            BusinessRules.AddRule(new Dependency(KeyboardFuncTypeProperty, KeyProperty));
            AddKeyStringRule();
        }

        private void AddKeyStringRule()
        {
            // The rule breaks only when all three conditions hold: KeyboardFuncType is Unicode,
            // Function is Keyboard, and Key equals the empty string. For example, Unicode,
            // Keyboard and "" give the error, while Key "A" or a null Key give none, because null
            // fails the equality test.
            var lambdaRule = new Lambda(KeyProperty, t =>
            {
                var info = t.Target as SwitchFKeyFuncInfo;
                if (info.KeyboardFuncType == SwitchKeyboardFuncType.Unicode
                    && info.Function == SwitchFunctionType.Keyboard 
                    && info.Key == string.Empty)
                {
                    // The message is resolved from its resource key each time the rule fails, so
                    // it follows the language that is active at that moment.
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFKeyFuncInfo.UniconKeyNull}"));
                }
            });
            BusinessRules.AddRule(lambdaRule);
        }

        /// <summary>
        /// 添加宏属性相关规则。
        /// </summary>
        public void AddMacroSettingRule()
        {
            // Registers a rule on MacroSetting that reports one of two errors: no macro chosen, or
            // a chosen macro that the project's macro service does not know. The rule is public,
            // so calling it again registers a second copy.
            var lambdaRule = new Lambda(MacroSettingProperty, t =>
            {
                // The rule only works on this type. Any other target makes it throw
                // ArgumentNullException instead of adding a broken-rule result.
                if (!(t.Target is SwitchFKeyFuncInfo info))
                {
                    throw new ArgumentNullException(nameof(info));
                }
                // The rule does nothing while the object is unreferenced or Function is not Macro.
                // Because CSLA replaces a rule's earlier results each time it reruns, returning
                // here without an error clears any previous macro error. This is why OnReferenced
                // and OnUnReferenced recheck this property.
                if (!info.IsReferenced||info.Function != SwitchFunctionType.Macro)
                {
                    return;
                }
                // ReadProperty reads the stored field directly. When GuidExtension.IsEmpty reports
                // it as empty, only the "not set" error is added. Only a Guid it accepts moves on
                // to the existence check.
                if (GuidExtension.IsEmpty(((SwitchFKeyFuncInfo) t.Target).ReadProperty(MacroSettingProperty)))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFKeyFuncInfo.AddMacroSettingRule}"));
                }
                else if (!info.ProjectContext.Services.MacroService.Exists(info.MacroSetting))
                {
                    // The existence check goes through ProjectContext's MacroService, and it is
                    // reached only after the IsReferenced test above has passed.
                    t.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
                }
            });
            BusinessRules.AddRule(lambdaRule);
        }

        /// <summary>
        /// 设置内容。
        /// </summary>
        private void SetContent()
        {
            // The configuration lookup runs at the start of every rebuild. First throws
            // InvalidOperationException when no configuration carries the current project's ID, so
            // every setter that ends in SetContent needs a current HMI project.
            var languages = HMIConfigCollection.Instance.First(t => t.ID == AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").ID).KeyCount;
            // A Function value without a case here, or an inner value without a case below, leaves
            // Content as it was. The final line still copies that old Content into ShortContent.
            switch (Function)
            {
                case SwitchFunctionType.Keyboard:
                    // Each keyboard case starts with the Keyboard label followed by the label for
                    // the keyboard function type. Some cases then add a third part taken from the
                    // matching sub-option property.
                    switch (KeyboardFuncType)
                    {
                        case SwitchKeyboardFuncType.Return:
                            // Two resource texts joined by one space, for example "<keyboard>
                            // <return>". The Backspace, Clear and Cancel cases below follow the
                            // same two-part pattern.
                            var returnText = new StringBuilder();
                            returnText.Append(String.Format("{0} {1}", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Keyboard}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.Return}")));
                            Content = returnText.ToString();
                            break;
                        case SwitchKeyboardFuncType.Backspace:
                            var backspaceText = new StringBuilder();
                            backspaceText.Append(String.Format("{0} {1}", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Keyboard}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.Backspace}")));
                            Content = backspaceText.ToString();
                            break;
                        case SwitchKeyboardFuncType.Clear:
                            var clearText = new StringBuilder();
                            clearText.Append(String.Format("{0} {1}", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Keyboard}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.Clear}")));
                            Content = clearText.ToString();
                            break;
                        case SwitchKeyboardFuncType.Cancel:
                            var cancelText = new StringBuilder();
                            cancelText.Append(String.Format("{0} {1}", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Keyboard}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.Cancel}")));
                            Content = cancelText.ToString();
                            break;
                        case SwitchKeyboardFuncType.Unicode:
                            var unicodeText = new StringBuilder();
                            // Three parts, with Key in raw form at the end, for example
                            // "<keyboard> <unicode> F1" for Key "F1". Key is inserted as is, not
                            // resolved through StringParser.
                            unicodeText.Append(String.Format("{0} {1} {2}", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Keyboard}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.Unicode}"), Key));
                            Content = unicodeText.ToString();
                            break;
                        case SwitchKeyboardFuncType.MoveCursor:
                            var sb = new StringBuilder();
                            // The format ends with a space so the direction text can be appended
                            // straight after it. For example, MoveUp gives "<keyboard> <move
                            // cursor> <up>".
                            sb.Append(String.Format("{0} {1} ", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Keyboard}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.MoveCursor}")));
                            // Eight directions have their own resource text. A value outside them
                            // leaves the label with its trailing space.
                            switch (CursorDirection)
                            {
                                case SwitchCursorDirection.MoveUp:
                                    sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.MoveUp}"));
                                    break;
                                case SwitchCursorDirection.MoveDown:
                                    sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.MoveDown}"));
                                    break;
                                case SwitchCursorDirection.MoveLeft:
                                    sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.MoveLeft}"));
                                    break;
                                case SwitchCursorDirection.MoveRight:
                                    sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.MoveRight}"));
                                    break;
                                case SwitchCursorDirection.BOL:
                                    sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.BOL}"));
                                    break;
                                case SwitchCursorDirection.EOL:
                                    sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.EOL}"));
                                    break;
                                case SwitchCursorDirection.First:
                                    sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.First}"));
                                    break;
                                case SwitchCursorDirection.Last:
                                    sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchCursorDirection.Last}"));
                                    break;
                            }
                            Content = sb.ToString();
                            break;
                        case SwitchKeyboardFuncType.SelectText:
                            var sbx = new StringBuilder();
                            // Same construction as MoveCursor: the label ends with a space, and
                            // TextSelectionType supplies the last word.
                            sbx.Append(String.Format("{0} {1} ", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Keyboard}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.SelectText}")));
                            switch (TextSelectionType)
                            {
                                case SwitchTextSelectionType.Begin:
                                    sbx.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextSelectionType.Begin}"));
                                    break;
                                case SwitchTextSelectionType.End:
                                    sbx.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextSelectionType.End}"));
                                    break;
                            }
                            Content = sbx.ToString();
                            break;
                        case SwitchKeyboardFuncType.ManipulateText:
                            var sbz = new StringBuilder();
                            // Same construction as MoveCursor, with TextManipulationType choosing
                            // the appended word. The DeleteRow case takes its text from the
                            // SwitchFKeyFunctionView.GCodeFileOperation key.
                            sbz.Append(String.Format("{0} {1} ", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Keyboard}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.ManipulateText}")));
                            switch (TextManipulationType)
                            {
                                case SwitchTextManipulationType.Copy:
                                    sbz.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextManipulationType.Copy}"));
                                    break;
                                case SwitchTextManipulationType.Cut:
                                    sbz.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextManipulationType.Cut}"));
                                    break;
                                case SwitchTextManipulationType.Paste:
                                    sbz.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchTextManipulationType.Paste}"));
                                    break;
                                case SwitchTextManipulationType.DeleteRow:
                                    sbz.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.GCodeFileOperation}"));
                                    break;
                            }
                            Content = sbz.ToString();
                            break;
                        case SwitchKeyboardFuncType.MapKeyboard:
                            var sbk = new StringBuilder();
                            // This format has no trailing space, so the MapKeyboard text and the
                            // function text are joined directly. For example, Forward gives
                            // "<keyboard> <map keyboard><forward>".
                            sbk.Append(String.Format("{0} {1}", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Keyboard}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchKeyboardFuncType.MapKeyboard}")));
                            switch (MapKeyboardFunction)
                            {
                                case SwitchMapKeyboardFunction.Forward:
                                    sbk.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Forward}"));
                                    break;
                                case SwitchMapKeyboardFunction.Backward:
                                    sbk.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Backward}"));
                                    break;
                                case SwitchMapKeyboardFunction.Upward:
                                    sbk.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Upward}"));
                                    break;
                                case SwitchMapKeyboardFunction.Downward:
                                    sbk.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Downward}"));
                                    break;
                                case SwitchMapKeyboardFunction.Cancel:
                                    sbk.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Cancel}"));
                                    break;
                                case SwitchMapKeyboardFunction.Return:
                                    sbk.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchMapKeyboardFunction.Return}"));
                                    break;
                            }
                            Content = sbk.ToString();
                            break;
                    }
                    break;
                case SwitchFunctionType.Macro:
                    // The macro is looked up by Guid through the application service on every
                    // rebuild. When the result is not a MacroInfo, the text is the macro label
                    // followed by one space. A later change to the macro's name reaches Content
                    // only when SetContent runs again.
                    var info = AppService.Invoke("GetMacroById",MacroSetting) as MacroInfo;
                    this.Content = String.Format("{0} {1}", StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFunctionType.Macro}"), info == null ? string.Empty : info.Name);
                    break;
                case SwitchFunctionType.System:
                    // Each system type is checked in turn. A value without a branch here leaves
                    // Content as it was.
                    if (this.SwitchFKeySystemType == SwitchFKeySystemType.TouchCalibrationIsEnabled)
                    {
                        var sb = new StringBuilder();
                        // Two parts: the System label and the touch calibration text. The
                        // clear-events branch below has the same shape.
                        sb.Append(String.Format("{0} {1}", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.System}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.TouchCalibration}")));
                        this.Content = sb.ToString();
                    }
                    else if (this.SwitchFKeySystemType == SwitchFKeySystemType.ClearEventsIsEnabled)
                    {
                        var sb = new StringBuilder();
                        sb.Append(String.Format("{0} {1}", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.System}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.ClearEvents}")));
                        this.Content = sb.ToString();
                    }
                    else if (this.SwitchFKeySystemType == SwitchFKeySystemType.ClearAllFormulaIsEnabled)
                    {
                        var sb = new StringBuilder();
                        // This branch and the next two resolve their keys with the StringParser in
                        // FenviDor.Services.Fs instead of the imported one. They use short
                        // resource keys for the second part.
                        sb.Append(String.Format("{0} {1}", FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.System}"), FenviDor.Services.Fs.StringParser.Parse("${res:ClearAllFormula}")));
                        this.Content = sb.ToString();
                    }
                    else if (this.SwitchFKeySystemType == SwitchFKeySystemType.ClearRwIsEnabled)
                    {
                        var sb = new StringBuilder();
                        sb.Append(String.Format("{0} {1}", FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.System}"), FenviDor.Services.Fs.StringParser.Parse("${res:ClearRw}")));
                        this.Content = sb.ToString();
                    }
                    else if (this.SwitchFKeySystemType == SwitchFKeySystemType.ClearAllHistoryDataIsEnabled)
                    {
                        var sb = new StringBuilder();
                        sb.Append(String.Format("{0} {1}", FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.System}"), FenviDor.Services.Fs.StringParser.Parse("${res:ClearAllHistoryData}")));
                        this.Content = sb.ToString();
                    }
                    else if (this.SwitchFKeySystemType == SwitchFKeySystemType.ImportExportIsEnabled)
                    {
                        var sb = new StringBuilder();
                        // Only the System label and a space are written first; the direction text
                        // is appended next. For example, ProjectToHMI gives "<system> <project to
                        // HMI>".
                        sb.Append(String.Format("{0} ", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.System}")));
                        switch (this.ImportExportType)
                        {
                            case SwitchImportExportType.ProjectToHMI:
                                sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.ProjectToHMI}"));
                                break;
                            case SwitchImportExportType.HMIToProject:
                                sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.HMIToProject}"));
                                break;
                            case SwitchImportExportType.FormulaToHMI:
                                sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.FormulaToHMI}"));
                                break;
                            case SwitchImportExportType.HMIToFormula:
                                sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.HMIToFormula}"));
                                break;
                        }
                        this.Content = sb.ToString();
                    }
                    else if (this.SwitchFKeySystemType == SwitchFKeySystemType.ExtendedMemoryIsEnabled)
                    {
                        var sb = new StringBuilder();
                        // The label reads System, then the ScreenshotsTo text, then the memory
                        // name appended after a trailing space. For example, SD gives "<system>
                        // <screenshots to> <SD>".
                        sb.Append(String.Format("{0} {1} ", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.System}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionViewModel.ScreenshotsTo}")));
                        switch (this.ExtendedMemoryType)
                        {
                            case SwitchExtendedMemoryType.USB1:
                                sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}"));
                                break;
                            case SwitchExtendedMemoryType.USB2:
                                sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB2}"));
                                break;
                            case SwitchExtendedMemoryType.SD:
                                sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.SD}"));
                                break;
                        }
                        this.Content = sb.ToString();
                    }
                    else if (this.SwitchFKeySystemType == SwitchFKeySystemType.Screenshot)
                    {
                        var sb = new StringBuilder();
                        // This branch builds its text exactly like the branch above and also reads
                        // ExtendedMemoryType. For the same memory choice, Screenshot and
                        // ExtendedMemoryIsEnabled produce identical text.
                        sb.Append(String.Format("{0} {1} ", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.System}"), StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionViewModel.ScreenshotsTo}")));
                        switch (this.ExtendedMemoryType)
                        {
                            case SwitchExtendedMemoryType.USB1:
                                sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB1}"));
                                break;
                            case SwitchExtendedMemoryType.USB2:
                                sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.USB2}"));
                                break;
                            case SwitchExtendedMemoryType.SD:
                                sb.Append(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchExtendedMemoryType.SD}"));
                                break;
                        }
                        this.Content = sb.ToString();
                    }
                    break;
                case SwitchFunctionType.Print:
                    var printText = new StringBuilder();
                    // The print text starts with the Print label on its own. Only the orientation
                    // switch below can add to it.
                    printText.Append(String.Format("{0}", StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Print}")));
                    switch (this.PrintOrientation)
                    {
                        case SwitchPrintOrientation.Horizontal:
                            printText.Append(String.Format(" {0}", StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.PrintHorizontal}")));
                            break;
                        case SwitchPrintOrientation.Vertical:
                            printText.Append(String.Format(" {0}", StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.PrintVertical}")));
                            break;
                    }
                    this.Content = printText.ToString();
                    break;
            }
            // This runs after every branch, including those that did not change Content, so the
            // two texts always match right after a rebuild.
            ShortContent = Content;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Private so that instances come from the data portal. CSLA's DataPortal can call a
        /// non-public parameterless constructor when it creates or fetches a child.
        /// </summary>
        private SwitchFKeyFuncInfo()
        { /* Require use of factory methods */ }

        /// <summary>
        /// 以子对象的形式创建<see cref="SwitchFKeyFuncInfo"/>类的新实例。
        /// </summary>
        /// <returns>一个对象，包含新的 <see cref="SwitchFKeyFuncInfo"/>。</returns>
        public static SwitchFKeyFuncInfo CreateAsChild()
        {
            // CreateChild creates the object as a child and calls Child_Create on it, so every
            // instance made here carries the defaults set there.
            return Csla.DataPortal.CreateChild<SwitchFKeyFuncInfo>();
        }

        /// <summary>
        /// 设置默认值
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks stops SetProperty from running its rule and authorization
            // checks while defaults are set. The setters still call SetContent, so the HMI
            // configuration lookup must succeed during creation too.
            using (this.BypassPropertyChecks)
            {
                // Function is set first. Each later assignment rebuilds the keyboard text with the
                // other keyboard sub-options still at their enum defaults.
                Function = SwitchFunctionType.Keyboard;
                SwitchFKeySystemType = SwitchFKeySystemType.TouchCalibrationIsEnabled;
                PrintScaling = 1;
                PrintPositionType = SwitchPrintPositionType.ObjectCenter;
                AutoPaperFeedIsEnabled = true;
                TextPrintIsEnabled = true;
                WatchHandPrintIsEnabled = true;
                TrendChartPrintIsEnabled = true;
                BitmapPrintIsEnabled = true;
                VectorPrintIsEnabled = true;
                BgColorPrintIsEnabled = true;
            }
            // The base is called after the defaults, so whatever it does sees the finished
            // defaults rather than empty values.
            base.Child_Create();
        }


        /// <summary>
        /// Called when the business object becomes referenced by another business object.
        /// </summary>
        /// <param name="projectContext">
        /// 引用此数据对象的数据对象当前引用的工程上下文。
        /// </param>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // Once the base has recorded the project context, the macro rule is rerun. With
            // IsReferenced now true, it can report a missing or unknown macro for this project.
            BusinessRules.CheckRules(MacroSettingProperty);
        }

        /// <summary>
        /// Called when this business object is no longer referenced by another business object.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            // Once unreferenced, the macro rule returns early. Rerunning it here removes any macro
            // error left over from the referenced state.
            BusinessRules.CheckRules(MacroSettingProperty);
        }

        /// <summary>
        /// 初始化引用关系链表。
        /// </summary>
        /// <param name="referenceRelations">引用关系链表。</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Registers MacroSetting as a reference of type MacroLib paired with FunctionProperty.
            // The base relations stay in the list ahead of it.
            referenceRelations.Add(new ReferenceRelationInfo(MacroSettingProperty, FunctionProperty, ReferenceTypes.MacroLib));
        }

        /// <summary>
        /// Is business property effective
        /// </summary>
        /// <param name="property"> property </param>
        /// <returns>
        /// true: is effective
        /// false: not is effective
        /// </returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == MacroSettingProperty)
            {
                // MacroSetting counts only while Function is Macro. For example, with Function
                // Keyboard this returns false even if a Guid is still stored. Every other property
                // follows the base rule.
                return Function == SwitchFunctionType.Macro;
            }

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// 由传入的开关量或触摸开关量信息列表数据传输对象，创建开关量或触摸开关量信息列表数据对象。
        /// </summary>
        /// <param name="switchFKeyFuncInfoDto">用于创建当前对象的开关量或触摸开关量信息列表数据传输对象。</param>
        /// <returns>由传入的数据传输对象创建的新的数据对象实例。</returns>
        public static SwitchFKeyFuncInfo FetchAsChild(SwitchFKeyFuncInfoDto switchFKeyFuncInfoDto)
        {
            // FetchChild calls Child_Fetch with this DTO, so a null DTO ends in the
            // ArgumentNullException there.
            return Csla.DataPortal.FetchChild<SwitchFKeyFuncInfo>(switchFKeyFuncInfoDto);
        }
        
        /// <summary>
        /// 由传入的开关量或触摸开关量信息列表数据传输对象，创建开关量或触摸开关量信息列表数据对象。
        /// </summary>
        /// <param name="switchFKeyFuncInfoDto">要提取的开关量或触摸开关量信息列表数据传输对象。</param>
        [Obfuscation(Exclude = true)]
        private void Child_Fetch(SwitchFKeyFuncInfoDto switchFKeyFuncInfoDto)
        {
            // A null DTO is rejected before any property is written, so the object is never left
            // half loaded.
            if (switchFKeyFuncInfoDto == null)
            {
                throw new ArgumentNullException(nameof(switchFKeyFuncInfoDto));
            }
            using (this.BypassPropertyChecks)
            {
                // Values are loaded under BypassPropertyChecks. Because most setters call
                // SetContent, the Content taken from the DTO two lines down is rebuilt by later
                // assignments. The last rebuild, at BgColorPrintIsEnabled, sees every field
                // SetContent reads, so earlier partial rebuilds do not matter.
                Action = switchFKeyFuncInfoDto.Action.FromDto();
                Function = switchFKeyFuncInfoDto.Function.FromDto();
                Content = switchFKeyFuncInfoDto.Content;
                KeyboardFuncType = switchFKeyFuncInfoDto.KeyboardFuncType.FromDto();
                Key = switchFKeyFuncInfoDto.Key;
                CursorDirection = switchFKeyFuncInfoDto.CursorDirection.FromDto();
                TextSelectionType = switchFKeyFuncInfoDto.TextSelectionType.FromDto();
                TextManipulationType = switchFKeyFuncInfoDto.TextManipulationType.FromDto();
                MapKeyboardFunction = switchFKeyFuncInfoDto.MapKeyboardFunction.FromDto();
                MacroSetting = switchFKeyFuncInfoDto.MacroSetting;
                DisplayGroupBegin = switchFKeyFuncInfoDto.DisplayGroupBegin;
                DisplayGroupEnd = switchFKeyFuncInfoDto.DisplayGroupEnd;
                SwitchFKeySystemType = switchFKeyFuncInfoDto.SwitchFKeySystemType.FromDto();
                ImportExportType = switchFKeyFuncInfoDto.ImportExportType.FromDto();
                ExtendedMemoryType = switchFKeyFuncInfoDto.ExtendedMemoryType.FromDto();
                PrintColorType = switchFKeyFuncInfoDto.PrintColorType.FromDto();
                PrintScaling = switchFKeyFuncInfoDto.PrintScaling;
                PrintPositionType = switchFKeyFuncInfoDto.PrintPositionType.FromDto();
                PrintOrientation = switchFKeyFuncInfoDto.PrintOrientation.FromDto();
                AutoPaperFeedIsEnabled = switchFKeyFuncInfoDto.AutoPaperFeedIsEnabled;
                TextPrintIsEnabled = switchFKeyFuncInfoDto.TextPrintIsEnabled;
                WatchHandPrintIsEnabled = switchFKeyFuncInfoDto.WatchHandPrintIsEnabled;
                TrendChartPrintIsEnabled = switchFKeyFuncInfoDto.TrendChartPrintIsEnabled;
                BitmapPrintIsEnabled = switchFKeyFuncInfoDto.BitmapPrintIsEnabled;
                VectorPrintIsEnabled = switchFKeyFuncInfoDto.VectorPrintIsEnabled;
                BgColorPrintIsEnabled = switchFKeyFuncInfoDto.BgColorPrintIsEnabled;
                // ShortContent is assigned last so that the stored value survives the rebuilds.
                // For example, a DTO with Content "X" and ShortContent "Y" and a matching branch
                // ends with regenerated Content and ShortContent "Y". If no branch matches,
                // Content stays "X".
                ShortContent = switchFKeyFuncInfoDto.ShortContent;
            }
            // The base reads its own fields from the same DTO after this type's fields are loaded.
            base.Child_Fetch(switchFKeyFuncInfoDto);
        }

        /// <summary>
        /// 将开关量或触摸开关量信息列表数据对象保存到传入的数据传输对象。
        /// </summary>
        /// <param name="switchFKeyFuncInfoDto">用于保存此对象的数据传输对象。</param>
        public void Save(SwitchFKeyFuncInfoDto switchFKeyFuncInfoDto)
        {
            // A null DTO is rejected before any field is written.
            if (switchFKeyFuncInfoDto == null)
            {
                throw new ArgumentNullException(nameof(switchFKeyFuncInfoDto));
            }
            // This is the mirror of Child_Fetch: each property is written to the same DTO member
            // it is read from there, with enums converted by ToDto. A new property must be added
            // to both lists, or it is lost on a save and reload.
            switchFKeyFuncInfoDto.Action = Action.ToDto();
            switchFKeyFuncInfoDto.Function = Function.ToDto();
            switchFKeyFuncInfoDto.Content = Content;
            switchFKeyFuncInfoDto.KeyboardFuncType = KeyboardFuncType.ToDto();
            switchFKeyFuncInfoDto.Key = Key;
            switchFKeyFuncInfoDto.CursorDirection = CursorDirection.ToDto();
            switchFKeyFuncInfoDto.TextSelectionType = TextSelectionType.ToDto();
            switchFKeyFuncInfoDto.TextManipulationType = TextManipulationType.ToDto();
            switchFKeyFuncInfoDto.MapKeyboardFunction = MapKeyboardFunction.ToDto();
            switchFKeyFuncInfoDto.MacroSetting = MacroSetting;
            switchFKeyFuncInfoDto.DisplayGroupBegin = DisplayGroupBegin;
            switchFKeyFuncInfoDto.DisplayGroupEnd = DisplayGroupEnd;
            switchFKeyFuncInfoDto.SwitchFKeySystemType = SwitchFKeySystemType.ToDto();
            switchFKeyFuncInfoDto.ImportExportType = ImportExportType.ToDto();
            switchFKeyFuncInfoDto.ExtendedMemoryType = ExtendedMemoryType.ToDto();
            switchFKeyFuncInfoDto.PrintColorType = PrintColorType.ToDto();
            switchFKeyFuncInfoDto.PrintScaling = PrintScaling;
            switchFKeyFuncInfoDto.PrintPositionType = PrintPositionType.ToDto();
            switchFKeyFuncInfoDto.PrintOrientation = PrintOrientation.ToDto();
            switchFKeyFuncInfoDto.AutoPaperFeedIsEnabled = AutoPaperFeedIsEnabled;
            switchFKeyFuncInfoDto.TextPrintIsEnabled = TextPrintIsEnabled;
            switchFKeyFuncInfoDto.WatchHandPrintIsEnabled = WatchHandPrintIsEnabled;
            switchFKeyFuncInfoDto.TrendChartPrintIsEnabled = TrendChartPrintIsEnabled;
            switchFKeyFuncInfoDto.BitmapPrintIsEnabled = BitmapPrintIsEnabled;
            switchFKeyFuncInfoDto.VectorPrintIsEnabled = VectorPrintIsEnabled;
            switchFKeyFuncInfoDto.BgColorPrintIsEnabled = BgColorPrintIsEnabled;
            // ShortContent is saved as stored, so a value that differs from Content survives a
            // save and reload through the last assignment in Child_Fetch.
            switchFKeyFuncInfoDto.ShortContent = ShortContent;
            // The base writes its own fields into the same DTO last.
            base.Save(switchFKeyFuncInfoDto);
        }

        #endregion
    }
}
