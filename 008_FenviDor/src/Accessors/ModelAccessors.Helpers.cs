using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BuildServices;
using FenviDor.Build.Common.Structs;
using FenviDor.DBModel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Formula;
using FormulaRegistries;

namespace Accessors
{
    /// <summary>
    /// The helpers the recipe group's builders call. Each reads or calls what the recipe builder kept
    /// out of the build (ComponentAccessors.BindingAccessors) reads or calls at the same place; the build
    /// services are the HmiServiceContainer, in the order the condition builders take them, and the
    /// display condition is built as the HmiServiceContainer builders beside it build theirs
    /// (ConditionControlExtensions).
    /// </summary>
    internal static partial class ModelAccessors
    {
        internal static object GetServices(object context) => ((BuildContexts.IBuildContext)context).Services;
        internal static object InvokeOperationA(object services) => ((HmiServiceContainer)services).RegisterTableService();
        internal static object InvokeOperationB(object services) => ((HmiServiceContainer)services).HmiProjectService();
        internal static object InvokeOperationC(object services) => ((HmiServiceContainer)services).AddressLabelService();
        internal static object InvokeOperationD(object services) => ((HmiServiceContainer)services).DeviceTagLibraryService();
        internal static object InvokeOperationE(object services) => ((HmiServiceContainer)services).SessionCache();
        internal static object GetSourceValue(object services) => ((HmiServiceContainer)services).ProjectSettingsService();
        internal static object GetWrappedValue2(object services) => ((HmiServiceContainer)services).TextLibraryService();
        internal static object GetWrappedKey(object services) => ((HmiServiceContainer)services).TextLibraryContext();
        internal static object GetWrappedItem(object context) => ((BuildContexts.IBuildContext)context).Logger();
        internal static object GetLocalDevice9(object projectService) => ((DeviceHosting.IDeviceModelService)projectService).GetLocalDevice();
        internal static int GetColorBits(object device) => ((ILocalDevice)device).ColorBits;
        internal static object GetBuildServiceInstance() => FenviDor.Build.BuildService.Instance;
        internal static bool IsBuildReady(object buildService) => ((FenviDor.Build.BuildService)buildService).UseBgrForCurrentModel();
        internal static uint ToColorValue(object color, int colorBits, bool useBgr) => Torvoto.Presentation.ColorHelper.ToColor((string)color, colorBits, useBgr);
        internal static object GetLocalizedString(object textLibrary, Guid id) => ((TextLibrary.ITextLibraryAccess)textLibrary).GetTStr(id);

        internal static object RunPipelineStep(object settings, object tempStore, object projectBuilder, object addressLabels, object tagService, object sessionCache)
            => ConditionControls.ConditionControlExtensions.BuildEffectiveCondition((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)settings, tempStore, projectBuilder, addressLabels, tagService, sessionCache);
        internal static object GetDisplaySettings(object recipe) => ((RecipeDisplayModel)recipe).DisplaySettings;
        internal static object GetConditionSettings(object displaySettings) => ((DisplaySettingsWithConditionModel)displaySettings).Settings;
        internal static object GetPosition(object displaySettings) => ((DisplaySettingsWithConditionModel)displaySettings).Position;
        internal static object ApplyOffset(object position, System.Windows.Vector offset) => RectHelpers.LayoutExtensions.GetBoundsWithOffset(position, offset);
        internal static double GetX(object position) => ((GraphicsPositionBaseModel)position).X;
        internal static double GetY(object position) => ((GraphicsPositionBaseModel)position).Y;
        internal static double GetHeight(object position) => ((GraphicsPositionBaseModel)position).Height;
        internal static void EndPerformanceTrace(object name) => FenviDor.Utility.PerfLog.EndPerfLog((string)name);
        internal static FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchModel ForwardToHelper(object recipe, object address, double x, double y, object text) => BuildSwitchModel(recipe, address, x, y, text);
        internal static object SaveAddress(object address) => ((FenviDor.Hmi.Models.Address.AddressData)address).SaveTo();

        internal static object GetRecipeCommonSetting(object setting) => ((RecipeSettingData)setting).RecipeCommonSetting;
        internal static bool GetUseLabel(object commonSetting) => ((RecipeCommonSettingData)commonSetting).UseLabel;
        internal static int GetColumnSpacing(object item) => ((RecipeItemSettingData)item).ColumnSpacing;
        internal static object GetLocalizedLanguageList(object item) => ((RecipeItemSettingData)item).LocalizedLanguageList;
        internal static Guid GetItemGuid(object item) => ((RecipeItemSettingData)item).TitleDescriptionId;
        internal static object GetFontColor(object item) => ((RecipeItemSettingData)item).FontColor;
        internal static object GetDataItemName(object item) => ((RecipeItemSettingData)item).DataItemName;
        internal static Guid GetRecipeItemId(object item) => ((RecipeItemSettingData)item).Id;
        internal static int GetLanguageId(object language) => ((LocalizedLanguageData)language).LanguageId;
        internal static object GetLanguageText(object language) => ((LocalizedLanguageData)language).Text;
        internal static object GetFormulaDataInfo2(object formula) => ((FormulaModel)formula).FormulaDataInfo;
        internal static uint GetFormulaIdByGuid(object registry, Guid id) => ((IFormulaRegistry)registry).GetFormulaId(id);
        internal static void ResetReferenceMap(Dictionary<Guid, List<string>> map) => SetGroupItems(map);
        internal static object ResolveTripleCore(object setting, object context, object options) => BuildItemOffsetTable(setting, context, options);

        internal static Guid GetUniqueId(object model) => ((GraphicBaseModel)model).UniqueId;
        internal static object GetControlSettings(object recipe) => ((RecipeDisplayModel)recipe).ControlSettings;
        internal static bool GetIsRecordOperation(object settings) => ((ControlSettingsPropertyModel)settings).IsRecordOperation;
        internal static void SetIsRecordOperation(object settings, bool value) => ((ControlSettingsPropertyModel)settings).IsRecordOperation = value;
        internal static object GetOperationMsg(object settings) => ((ControlSettingsPropertyModel)settings).OperationMsg;
        internal static void SetOperationMsg(object settings, object title) => ((ControlSettingsPropertyModel)settings).OperationMsg = (TitleSettingModel)title;
        internal static void SetTitleType(object title, FenviDor.Hmi.TitleSettingType type) => ((TitleSettingModel)title).Type = type;
        internal static void SetLanguageSN(object content, int languageSN) => ((TitleSettingContentModel)content).LanguageSN = languageSN;
        internal static void SetLabelContent(object content, object label) => ((TitleSettingContentModel)content).LabelContent = (string)label;
        internal static void SetFontInfo(object content, object font) => ((TitleSettingContentModel)content).FontInfo = (FontModel)font;
        internal static object CreateDefaultFont() => FontModel.Default();
        internal static int GetRecordCount(object records) => ((List<RecordComponentInfo>)records).Count;
        internal static bool IsEnabled(object record) => ((RecordComponentInfo)record).Enable;
        internal static bool GetIsRecordChanges(object record) => ((RecordComponentInfo)record).IsRecordChanges;
        internal static object GetDescription(object record) => ((RecordComponentInfo)record).Description;
        internal static object GetLanguageSN(object record) => ((RecordComponentInfo)record).LanguageSN;
        internal static object GetWindowId(object record) => ((RecordComponentInfo)record).WindowId;
        internal static object GetComponentId(object record) => ((RecordComponentInfo)record).ComponentId;
        internal static int GetReferenceCount(object references) => ((ICollection<EvtDatItm>)references).Count;
        internal static void LogError(object logger, object message, object exception) => ((Torvoto.Services.ILoggingService)logger).Error((string)message, (Exception)exception);
        internal static object GetExceptionMessage(object exception) => ((Exception)exception).Message;

        internal static object ParseStringTemplate(object template) => ICSharpCode.Core.StringParser.Parse((string)template);
        internal static bool StringEquals(object left, object right) => ((string)left).Equals((string)right);
        internal static bool TextEquals(object left, object right) => ((string)left).Equals((string)right);
        internal static bool GuidEquals(Guid left, Guid right) => left == right;
        internal static int ParseInt(object text) => int.Parse((string)text);
        internal static object ToRadixString(int value, int radix) => Convert.ToString(value, radix);
        internal static int GetStringLength(object text) => ((string)text).Length;
        internal static object SubstringOf(object text, int startIndex, int length) => ((string)text).Substring(startIndex, length);
        internal static ushort ParseUInt16WithBase(object text, int radix) => Convert.ToUInt16((string)text, radix);

        // The function buttons' switch template (BuildSwitchModel): the DTO and model accessors
        // ComponentAccessors/BindingAccessors.Designer.cs (out of the build) declares under the same names, and
        // the ones it calls under other names.
        internal static object GetAValue(object a) => ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).AValue;
        internal static object GetBValue(object a) => ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).BValue;
        internal static object GetBitAddressInfo(object a) => ((global::FenviDor.Hmi.Models.GraphicsConditionSettingModel) a).BitAddressInfo;
        internal static int GetConditionCount(object a) => ((global::System.Collections.Generic.List<global::FenviDor.Hmi.Models.GraphicsConditionSettingModel>) a).Count;
        internal static object GetConditionValue(object a) => ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).ConditionValue;
        internal static double GetConstant(object a) => ((global::FenviDor.Hmi.Models.Number.NumberModel) a).Constant;
        internal static object GetControlSettingsProperty(object a) => ((global::FenviDor.Components.Parts.SwitchPart.SwitchInfoDto) a).ControlSettingsProperty;
        internal static bool GetEnable(object a) => ((global::FenviDor.Hmi.Models.Number.NumberModel) a).Enable;
        internal static bool GetEnabled(object a) => ((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).Enabled;
        internal static bool GetIsAutoPopupPasswordWindow(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).IsAutoPopupPasswordWindow;
        internal static bool GetIsConditionOn(object a) => ((global::FenviDor.Hmi.Models.GraphicsConditionSettingModel) a).IsConditionOn;
        internal static bool GetIsConfirmBeforeOperation(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).IsConfirmBeforeOperation;
        internal static bool GetIsControlLogic(object a) => ((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).IsControlLogic;
        internal static bool GetIsControlUserLevel(object a) => ((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).IsControlUserLevel;
        internal static bool GetIsControlUserPermission(object a) => ((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).IsControlUserPermission;
        internal static bool GetIsEnabled(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).IsEnabled;
        internal static bool GetIsHideWhenNotMatch(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).IsHideWhenNotMatch;
        internal static bool GetIsShowDirtyMark(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).IsShowDirtyMark;
        internal static int GetMinEnableLevel(object a) => ((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).MinEnableLevel;
        internal static uint GetMinPressTime(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).MinPressTime;
        internal static object GetModelAValue(object a) => ((global::FenviDor.Hmi.Models.WordConditionModel) a).AValue;
        internal static object GetModelBValue(object a) => ((global::FenviDor.Hmi.Models.WordConditionModel) a).BValue;
        internal static object GetModelConditionValue(object a) => ((global::FenviDor.Hmi.Models.GraphicsConditionSettingModel) a).ConditionValue;
        internal static object GetModelVisibilityInfo(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).VisibilityInfo;
        internal static bool GetPlaySound(object a) => ((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).PlaySound;
        internal static int GetSelectedPermission(object a) => ((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).SelectedPermission;
        internal static object GetVariable(object a) => ((global::FenviDor.Hmi.Models.Number.NumberModel) a).Variable;
        internal static object GetWordAddressInfo(object a) => ((global::FenviDor.Hmi.Models.GraphicsConditionSettingModel) a).WordAddressInfo;
        internal static void SetAValue(object a, object b) => ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).AValue = (global::FenviDor.Models.HMI.NumberInfoDto) b;
        internal static void SetAudioToPlay(object a, global::System.Guid b) => ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).AudioToPlay = b;
        internal static void SetBValue(object a, object b) => ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).BValue = (global::FenviDor.Models.HMI.NumberInfoDto) b;
        internal static void SetBitAddressInfo(object a, object b) => ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).BitAddressInfo = (global::FenviDor.Models.HMI.AddressInfoDto) b;
        internal static void SetComment(object a, object b) => ((global::FenviDor.Components.ComponentBaseDto) a).Comment = (string) b;
        internal static void SetComparatorA(object a, global::FenviDor.Models.HMI.ComparatorTypeDto b) => ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).ComparatorA = b;
        internal static void SetComponentId(object a, int b) => ((global::FenviDor.Components.ComponentBaseDto) a).ComponentId = b;
        internal static void SetConditionModel(object a, global::FenviDor.Models.HMI.AddressTypeDto b) => ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).ConditionModel = b;
        internal static void SetConditionValue(object a, object b) => ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).ConditionValue = (global::FenviDor.Models.HMI.WordConditionInfoDto) b;
        internal static void SetConstant(object a, double b) => ((global::FenviDor.Models.HMI.NumberInfoDto) a).Constant = b;
        internal static void SetControlSettingsProperty(object a, object b) => ((global::FenviDor.Components.Parts.SwitchPart.SwitchInfoDto) a).ControlSettingsProperty = (global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) b;
        internal static void SetEnable(object a, bool b) => ((global::FenviDor.Models.HMI.NumberInfoDto) a).Enable = b;
        internal static void SetEnableType(object a, global::FenviDor.Components.Parts.ControlSettingsEnableTypeDto b) => ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).EnableType = b;
        internal static void SetEnabled(object a, bool b) => ((global::FenviDor.Components.Graphicses.GraphicsVisibilityInfoDto) a).Enabled = b;
        internal static void SetGraphicsName(object a, object b) => ((global::FenviDor.GraphicsDesign.GraphicsBaseDto) a).GraphicsName = (string) b;
        internal static void SetIconKey(object a, object b) => ((global::FenviDor.GraphicsDesign.GraphicsBaseDto) a).IconKey = (string) b;
        internal static void SetIsAutoPopupPasswordWindow(object a, bool b) => ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).IsAutoPopupPasswordWindow = b;
        internal static void SetIsConditionOn(object a, bool b) => ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).IsConditionOn = b;
        internal static void SetIsControlLogic(object a, bool b) => ((global::FenviDor.Components.Graphicses.GraphicsVisibilityInfoDto) a).IsControlLogic = b;
        internal static void SetIsControlUserLevel(object a, bool b) => ((global::FenviDor.Components.Graphicses.GraphicsVisibilityInfoDto) a).IsControlUserLevel = b;
        internal static void SetIsControlUserPermission(object a, bool b) => ((global::FenviDor.Components.Graphicses.GraphicsVisibilityInfoDto) a).IsControlUserPermission = b;
        internal static void SetIsEnabled(object a, bool b) => ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).IsEnabled = b;
        internal static void SetIsHideWhenNotMatch(object a, bool b) => ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).IsHideWhenNotMatch = b;
        internal static void SetIsShowDirtyMark(object a, bool b) => ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).IsShowDirtyMark = b;
        internal static void SetMinEnableLevel(object a, int b) => ((global::FenviDor.Components.Graphicses.GraphicsVisibilityInfoDto) a).MinEnableLevel = b;
        internal static void SetMinPressTime(object a, uint b) => ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).MinPressTime = b;
        internal static void SetNumberType(object a, global::FenviDor.Models.HMI.NumberTypeDto b) => ((global::FenviDor.Models.HMI.NumberInfoDto) a).Type = b;
        internal static void SetPlaySound(object a, bool b) => ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).PlaySound = b;
        internal static void SetRelationshipAB(object a, global::FenviDor.Models.HMI.RelationshipTypeDto b) => ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).RelationshipAB = b;
        internal static void SetSelectedPermission(object a, int b) => ((global::FenviDor.Components.Graphicses.GraphicsVisibilityInfoDto) a).SelectedPermission = b;
        internal static void SetUniqueId(object a, global::System.Guid b) => ((global::FenviDor.GraphicsDesign.GraphicsBaseDto) a).UniqueId = b;
        internal static void SetVariable(object a, object b) => ((global::FenviDor.Models.HMI.NumberInfoDto) a).Variable = (global::FenviDor.Models.HMI.AddressInfoDto) b;
        internal static void SetVersion(object a, int b) => ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).Version = b;
        internal static void SetVisibilityInfo(object a, object b) => ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).VisibilityInfo = (global::FenviDor.Components.Graphicses.GraphicsVisibilityInfoDto) b;
        internal static void SetWordAddressInfo(object a, object b) => ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).WordAddressInfo = (global::FenviDor.Models.HMI.AddressInfoDto) b;
        internal static void SetZIndex(object a, int b) => ((global::FenviDor.GraphicsDesign.GraphicsBaseDto) a).ZIndex = b;
        internal static Guid NewUniqueId() => Guid.NewGuid();
        internal static Guid GetAudioToPlay(object settings) => ((ControlSettingsPropertyModel)settings).AudioToPlay;
        internal static FenviDor.Hmi.Components.Parts.ControlSettingsEnableType GetEnableType(object settings) => ((ControlSettingsPropertyModel)settings).EnableType;
        internal static object GetPropertyVisibilityInfo(object settings) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).VisibilityInfo;
        internal static FenviDor.Hmi.Address.AddressType GetConditionModel(object condition) => ((GraphicsConditionSettingModel)condition).ConditionModel;
        internal static object ToAddressDto(object address, object source) => ((FenviDor.Hmi.Models.Address.AddressModel)address).ToDto((FenviDor.Hmi.Models.Address.AddressModel)source);
        internal static object ToAddressInfoDto(object address, object source) => ((FenviDor.Hmi.Models.Address.AddressModel)address).ToDto((FenviDor.Hmi.Models.Address.AddressModel)source);
        internal static FenviDor.Hmi.ComparatorType GetComparatorA(object condition) => ((WordConditionModel)condition).ComparatorA;
        internal static FenviDor.Hmi.ComparatorType GetComparatorB(object condition) => ((WordConditionModel)condition).ComparatorB;
        internal static FenviDor.Hmi.RelationshipType GetRelationshipAB(object condition) => ((WordConditionModel)condition).RelationshipAB;
        internal static FenviDor.Models.HMI.ComparatorTypeDto ToComparatorTypeDto(FenviDor.Hmi.ComparatorType comparator) => FenviDor.Hmi.ComparatorTypeExtension.ToDto(comparator);
        internal static FenviDor.Models.HMI.RelationshipTypeDto ToRelationshipTypeDto(FenviDor.Hmi.RelationshipType relationship) => FenviDor.Hmi.RelationshipTypeExtension.ToDto(relationship);
        internal static FenviDor.Hmi.NumberType GetNumberType(object number) => ((FenviDor.Hmi.Models.Number.NumberModel)number).Type;
        internal static FenviDor.Models.HMI.NumberTypeDto ToNumberTypeDto(FenviDor.Hmi.NumberType type) => FenviDor.Hmi.NumberTypeExtension.ToDto(type);
        internal static void SetComparatorB(object condition, FenviDor.Models.HMI.ComparatorTypeDto comparator) => ((FenviDor.Models.HMI.WordConditionInfoDto)condition).ComparatorB = comparator;

        internal static void SetAfterBitAddress(object settings, object address) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).AfterBitAddress = (FenviDor.Models.HMI.AddressInfoDto)address;
        internal static void SetAfterWordAddress(object settings, object address) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).AfterWordAddress = (FenviDor.Models.HMI.AddressInfoDto)address;
        internal static void SetBeforeBitAddress(object settings, object address) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).BeforeBitAddress = (FenviDor.Models.HMI.AddressInfoDto)address;
        internal static void SetBeforeWordAddress(object settings, object address) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).BeforeWordAddress = (FenviDor.Models.HMI.AddressInfoDto)address;
        internal static object GetOperationMsg2(object settings) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).OperationMsg;
        internal static void SetTitleSettingType(object title, FenviDor.Models.HMI.TitleSettingTypeDto type) => ((FenviDor.Models.HMI.TitleSettingInfoDto)title).Type = type;
        internal static void SetTitleBackgroundColor(object title, object color) => ((FenviDor.Models.HMI.TitleSettingInfoDto)title).BackgroundColor = (string)color;
        internal static void SetTitleSettingVersion(object title, int version) => ((FenviDor.Models.HMI.TitleSettingInfoDto)title).Version = version;
        internal static void SetLoopValue(object settings, int value) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).LoopValue = value;
        internal static void SetControlPropertyVersion(object settings, int version) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).Version = version;
        internal static void SetBitNotifyActionAfter(object settings, FenviDor.Components.Parts.BitNotifyActionTypeDto action) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).BitNotifyActionAfter = action;
        internal static void SetBitNotifyActionBefore(object settings, FenviDor.Components.Parts.BitNotifyActionTypeDto action) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).BitNotifyActionBefore = action;
        internal static void SetNormalDisplayVisibility(object settings, object visibility) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).NormalDisplayVisibility = (string)visibility;
        internal static void SetPulseWidthAfter(object settings, double width) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).PulseWidthAfter = width;
        internal static void SetPulseWidthBefore(object settings, double width) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).PulseWidthBefore = width;
        internal static void SetPulseWidthBeforeNumber(object settings, object visibility) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).PulseWidthBeforeNumber = (string)visibility;
        internal static void SetPulseWidthBeforeSwage(object settings, object visibility) => ((FenviDor.Components.Parts.ControlSettingsPropertyInfoDto)settings).PulseWidthBeforeSwage = (string)visibility;
        internal static void SetIsIndicator(object info, bool value) => ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)info).IsIndicator = value;
        internal static object GetIndicator(object info) => ((FenviDor.Components.Parts.SwitchPart.SwitchInfoDto)info).Indicator;
        internal static void SetUseIndicator(object indicator, bool value) => ((FenviDor.Components.Parts.Indicator.IndicatorDto)indicator).UseIndicator = value;
        internal static void SetIndicatorUsage(object indicator, object usage) => ((FenviDor.Components.Parts.Indicator.IndicatorDto)indicator).Usage = (FenviDor.Components.Parts.Indicator.IndicatorUsageDto)usage;
        internal static object GetIndicatorUsage(object indicator) => ((FenviDor.Components.Parts.Indicator.IndicatorDto)indicator).Usage;
        internal static void SetRegisterControl(object usage, object control) => ((FenviDor.Components.Parts.Indicator.IndicatorUsageDto)usage).RegisterControl = (FenviDor.Components.Parts.Indicator.IndicatorRegisterControlDto)control;
        internal static object GetRegisterControl(object usage) => ((FenviDor.Components.Parts.Indicator.IndicatorUsageDto)usage).RegisterControl;
        internal static void SetControlType(object control, FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto type) => ((FenviDor.Components.Parts.Indicator.IndicatorRegisterControlDto)control).ControlType = type;
        internal static void SetIndicatorWord(object control, object word) => ((FenviDor.Components.Parts.Indicator.IndicatorRegisterControlDto)control).Word = (FenviDor.Components.Parts.Indicator.IndicatorWordDto)word;
        internal static object GetIndicatorWord(object control) => ((FenviDor.Components.Parts.Indicator.IndicatorRegisterControlDto)control).Word;
        internal static void SetWordAddress(object word, object address) => ((FenviDor.Components.Parts.Indicator.IndicatorWordDto)word).Address = (FenviDor.Hmi.Address.AddressDto)address;
        internal static void SetInvalidInput(object word, object invalidInput) => ((FenviDor.Components.Parts.Indicator.IndicatorWordDto)word).InvalidInput = (FenviDor.Components.Common.InvalidInputDto)invalidInput;
        internal static void SetWordStatusConditionType(object status, FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto type) => ((FenviDor.Components.Parts.Indicator.WordStatusDto)status).ConditionType = type;
        internal static void SetWordCondition(object status, object condition) => ((FenviDor.Components.Parts.Indicator.WordStatusDto)status).WordCondition = (FenviDor.Components.Common.WordConditionDto)condition;
        internal static object GetWordCondition(object status) => ((FenviDor.Components.Parts.Indicator.WordStatusDto)status).WordCondition;
        internal static void SetComparatorA2(object condition, FenviDor.Models.HMI.ComparatorTypeDto comparator) => ((FenviDor.Components.Common.WordConditionDto)condition).ComparatorA = comparator;
        internal static void SetComparatorB2(object condition, FenviDor.Models.HMI.ComparatorTypeDto comparator) => ((FenviDor.Components.Common.WordConditionDto)condition).ComparatorB = comparator;
        internal static void SetVariableA(object condition, object variable) => ((FenviDor.Components.Common.WordConditionDto)condition).VariableA = (FenviDor.Components.Common.VariableDto)variable;
        internal static object GetVariableA(object condition) => ((FenviDor.Components.Common.WordConditionDto)condition).VariableA;
        internal static void SetVariableConstant(object variable, object value) => ((FenviDor.Components.Common.VariableDto)variable).Constant = value;
        internal static void SetTagStatusId(object status, int id) => ((FenviDor.Components.Parts.Tag.TagStatusDto)status).Id = id;

        // The numeric template (CreateNumericCharModel) on the numeric part's DTOs.
        internal static object GetControlSettingsData(object info) => ((FenviDor.Components.Parts.NumericCharPart.NumericCharInfoDto)info).ControlSettingsData;
        internal static void SetControlSettingsData(object info, object settings) => ((FenviDor.Components.Parts.NumericCharPart.NumericCharInfoDto)info).ControlSettingsData = (FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto)settings;
        internal static object GetEnableControlSettings(object settings) => ((FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto)settings).EnableControlSettings;
        internal static void SetEnableControlSettings(object settings, object enable) => ((FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto)settings).EnableControlSettings = (FenviDor.Components.Parts.ControlSettingsNew.EnableControlSettingsDto)enable;
        internal static void SetConditionControl(object enable, object condition) => ((FenviDor.Components.Parts.ControlSettingsNew.EnableControlSettingsDto)enable).ConditionControl = (FenviDor.Components.Common.Condition.ConditionControlDto)condition;
        internal static object GetSafetySettings(object settings) => ((FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto)settings).SafetySettings;
        internal static void SetSafetySettings(object settings, object safety) => ((FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto)settings).SafetySettings = (FenviDor.Components.Parts.ControlSettingsNew.SafetySettingsDto)safety;
        internal static void SetWaitingTime(object safety, uint time) => ((FenviDor.Components.Parts.ControlSettingsNew.SafetySettingsDto)safety).WaitingTime = time;
        internal static void SetSoundSettings(object settings, object sound) => ((FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto)settings).SoundSettings = (FenviDor.Components.Common.Sound.SoundSettingsDto)sound;
        internal static void SetWrittenAfterAction(object settings, object notice) => ((FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto)settings).WrittenAfterAction = (FenviDor.Components.Common.NotificationSettings.NotificationSettingsDto)notice;
        internal static void SetWrittenBeforeAction(object settings, object notice) => ((FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto)settings).WrittenBeforeAction = (FenviDor.Components.Common.NotificationSettings.NotificationSettingsDto)notice;
        internal static object GetNumericLimitMaxLimit(object limit) => ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)limit).MaxLimit;
        internal static void SetNumericLimitMaxLimit(object limit, object value) => ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)limit).MaxLimit = (FenviDor.Components.Common.VariableDto)value;
        internal static object GetNumericLimitMinLimit(object limit) => ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)limit).MinLimit;
        internal static void SetNumericLimitMinLimit(object limit, object value) => ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)limit).MinLimit = (FenviDor.Components.Common.VariableDto)value;
        internal static void SetOverflowMaxColor(object limit, object color) => ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)limit).OverflowMaxColor = (string)color;
        internal static void SetOverflowMinColor(object limit, object color) => ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)limit).OverflowMinColor = (string)color;
        internal static void SetUseLimit(object limit, bool value) => ((FenviDor.Components.Common.NumericLimit.NumericLimitDto)limit).UseLimit = value;
        internal static void SetNumericOperator(object setting, object numericOperator) => ((FenviDor.Components.Parts.NumericCharNewPart.NumericCharNumericSettingDto)setting).NumericOperator = (FenviDor.Components.Parts.NumericCharNewPart.NumericOperatorDto)numericOperator;
        internal static void SetNumericSettingVersion(object setting, int version) => ((FenviDor.Components.Parts.NumericCharNewPart.NumericCharNumericSettingDto)setting).Version = version;
        internal static object LoadNumericCharModel(object info) => FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel.Load((FenviDor.Components.Parts.NumericCharPart.NumericCharInfoDto)info);

        /// <summary>
        /// Holds the recipe display whose chosen recipe a formula is matched against.
        /// </summary>
        private sealed class DisplayState
        {
            public RecipeDisplayModel obj;

            internal bool IsMatchingRecipeSetting(FormulaModel formula)
            {
                Guid? recipeId = ((RecipeSettingData)GetRecipeSetting(obj)).RecipeId;
                return recipeId.HasValue && formula.Id == recipeId.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Holds the recipe setting whose chosen recipe a formula is matched against.
        /// </summary>
        private sealed class RecipeInfoFilter
        {
            public RecipeSettingData info;

            internal bool IsMatchingRecipeInfo(FormulaModel formula)
            {
                Guid? recipeId = info.RecipeId;
                return recipeId.HasValue && formula.Id == recipeId.GetValueOrDefault();
            }
        }

        /// <summary>
        /// The item predicates, made once and shared.
        /// </summary>
        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new DelegateCache();
            public static Func<RecipeItemSettingData, bool> ItemUsePredicate;

            internal bool IsUseSelected(RecipeItemSettingData item) => item.IsUse;

            internal bool IsUseSelectedAlt(RecipeItemSettingData item) => item.IsUse;
        }
    }
}
