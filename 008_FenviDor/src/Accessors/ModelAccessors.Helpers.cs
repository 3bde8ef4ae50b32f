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
    /// The helpers the recipe group's builders call and no half of the class declares, written from
    /// their callers. Each reads or calls what the other rendering of the recipe builder
    /// (Accessors2.BindingAccessors) reads or calls at the same place; the build services are this
    /// rendering's HmiServiceContainer, in the order the condition builders take them, and the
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
