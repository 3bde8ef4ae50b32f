/*
 * Gives typed-by-name but object-typed read and write access to switch, recipe, trigger and
 * numeric/char display data objects, so callers that hold only object references can set or read
 * one property at a time. Each method casts its target (and, for non-primitive values, its value)
 * to a concrete type and does a single property read or write with no checks of its own: a wrong
 * type throws InvalidCastException and a null target throws NullReferenceException. Getters and
 * setters pair up so a caller can walk down nested parts, for example fetching a numeric/char
 * info's CharSettingData, then its BrowseMode, then setting ScrollBarWidth on that object. A few
 * helpers go beyond property access: a Guid comparison, address creation and conversion, and
 * loading a switch model.
 */
using FenviDor.Components;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Common.Encoding;
using FenviDor.Components.Common.KeyBoardSetting;
using FenviDor.Components.Common.NumericLimit;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.CommunicationSetting;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Font;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;
using System;
using TriggerModeDto = FenviDor.Components.Parts.TimerPart.TriggerModeDto;
using GraphicsFillDto = FenviDor.Components.Graphicses.GraphicsFillDto;

namespace Accessors
{
    internal static partial class ModelAccessors
    {
        /// <summary>
        /// The value is cast to SwitchSettingsDto before assignment, so an object of any other type
        /// throws and the switch info keeps its previous settings.
        /// </summary>
        internal static void SetSwitchInfoSwitchSettings(object target, object value) { ((SwitchInfoDto)target).SwitchSettings = (SwitchSettingsDto)value; }
        internal static object GetSwitchInfoSwitchSettings(object target) { return ((SwitchInfoDto)target).SwitchSettings; }
        /// <summary>
        /// Writes UseSwitch on the settings object itself, so to change a switch info in place,
        /// first obtain that object through GetSwitchInfoSwitchSettings and pass it here as target.
        /// </summary>
        internal static void SetSwitchSettingsUseSwitch(object target, bool value) { ((SwitchSettingsDto)target).UseSwitch = value; }
        /// <summary>
        /// Returns true only when the two Guids differ in at least one of their 16 bytes; for
        /// example, comparing a Guid with itself yields false, and two results of Guid.NewGuid()
        /// almost surely yield true.
        /// </summary>
        internal static bool IsGuidDifferent(Guid first, Guid second) { return (first != second); }
        /// <summary>
        /// This getter and the next two can be chained when each result is of the type the next one
        /// casts to: recipe display, then its normal setting, then its ShowDataConfig, then an
        /// integer display format.
        /// </summary>
        internal static object GetRecipeDisplayNormalSetting(object target) { return ((RecipeDisplayModel)target).RecipeNormalSetting; }
        internal static object GetRecipeNormalDataShowDataConfig(object target) { return ((RecipeNormalData)target).ShowDataConfig; }
        /// <summary>
        /// Returns the display format as a plain int; no range check is applied, so any stored
        /// value passes through unchanged.
        /// </summary>
        internal static int GetShowModelDataDisplayFormat(object target) { return ((ShowModelData)target).DisplayFormat; }
        /// <summary>
        /// Each RecipeTransferAction setter writes one property of the same
        /// RecipeTransferSwitchActionDto and none reads another, so they can be called in any
        /// order.
        /// </summary>
        internal static void SetRecipeTransferActionRecipeId(object target, Guid value) { ((RecipeTransferSwitchActionDto)target).RecipeId = value; }
        /// <summary>
        /// The value is cast to AddressDto; an object produced by ConvertAddressInfoToNew can be
        /// passed here only if it really is an AddressDto, otherwise the cast throws.
        /// </summary>
        internal static void SetRecipeTransferActionAddress(object target, object value) { ((RecipeTransferSwitchActionDto)target).Address = (AddressDto)value; }
        internal static void SetRecipeTransferActionExecutionCondition(object target, SwitchExecutionConditionTypeDto value) { ((RecipeTransferSwitchActionDto)target).ExecutionCondition = value; }
        internal static void SetRecipeTransferActionAction(object target, SwitchActionTypeDto value) { ((RecipeTransferSwitchActionDto)target).Action = value; }
        internal static void SetRecipeTransferActionFunction(object target, SwitchFunctionTypeDto value) { ((RecipeTransferSwitchActionDto)target).Function = value; }
        internal static void SetRecipeTransferActionFormulaTransfer(object target, SwitchFormulaTransferTypeDto value) { ((RecipeTransferSwitchActionDto)target).FormulaTransfer = value; }
        /// <summary>
        /// Only stores the flag; NotifyAddress is set separately through the next method and is
        /// neither cleared nor checked here when the flag is false.
        /// </summary>
        internal static void SetRecipeTransferActionIsNotifyAddress(object target, bool value) { ((RecipeTransferSwitchActionDto)target).IsNotifyAddress = value; }
        internal static void SetRecipeTransferActionNotifyAddress(object target, object value) { ((RecipeTransferSwitchActionDto)target).NotifyAddress = (AddressDto)value; }
        /// <summary>
        /// The BitSwitchAction setters mirror the recipe-transfer ones for execution condition,
        /// action and function, but cast the target to BitSwitchActionDto, so a target of any other
        /// type throws.
        /// </summary>
        internal static void SetBitSwitchActionExecutionCondition(object target, SwitchExecutionConditionTypeDto value) { ((BitSwitchActionDto)target).ExecutionCondition = value; }
        internal static void SetBitSwitchActionAction(object target, SwitchActionTypeDto value) { ((BitSwitchActionDto)target).Action = value; }
        internal static void SetBitSwitchActionFunction(object target, SwitchFunctionTypeDto value) { ((BitSwitchActionDto)target).Function = value; }
        internal static void SetBitSwitchActionFuncType(object target, SwitchBitFuncTypeDto value) { ((BitSwitchActionDto)target).FuncType = value; }
        /// <summary>
        /// Stores the pulse width as given; zero or negative values are not rejected here.
        /// </summary>
        internal static void SetBitSwitchActionPulseWidth(object target, int value) { ((BitSwitchActionDto)target).PulseWidth = value; }
        internal static void SetBitSwitchActionAddress(object target, object value) { ((BitSwitchActionDto)target).Address = (AddressDto)value; }
        /// <summary>
        /// Delegates to ToNewAddress on the cast AddressInfoDto and returns the result typed as
        /// object, so the caller must cast it or pass it to a setter that does.
        /// </summary>
        internal static object ConvertAddressInfoToNew(object target) { return ((AddressInfoDto)target).ToNewAddress(); }
        /// <summary>
        /// RegisterTriggerSettings is a nested object: read it with the getter below and pass it as
        /// target to the SetTriggerInfo methods to edit the action's trigger through that same
        /// object.
        /// </summary>
        internal static void SetBitSwitchActionRegisterTriggerSettings(object target, object value) { ((BitSwitchActionDto)target).RegisterTriggerSettings = (SwitchTriggerConditionInfoDto)value; }
        internal static object GetBitSwitchActionRegisterTriggerSettings(object target) { return ((BitSwitchActionDto)target).RegisterTriggerSettings; }
        internal static void SetTriggerInfoTriggerCondition(object target, TriggerConditionDto value) { ((SwitchTriggerConditionInfoDto)target).TriggerCondition = value; }
        internal static void SetTriggerInfoTriggerMode(object target, TriggerModeDto value) { ((SwitchTriggerConditionInfoDto)target).TriggerMode = value; }
        internal static void SetTriggerInfoTriggerBitAddress(object target, object value) { ((SwitchTriggerConditionInfoDto)target).TriggerBitAddress = (AddressDto)value; }
        /// <summary>
        /// Returns what the static AddressInfoDto.GetWordAddress produces, typed as object; it
        /// needs no target, so it can be called before any DTO exists.
        /// </summary>
        internal static object CreateWordAddress() { return AddressInfoDto.GetWordAddress(); }
        internal static void SetTriggerInfoTriggerWordAddress(object target, object value) { ((SwitchTriggerConditionInfoDto)target).TriggerWordAddress = (AddressDto)value; }
        /// <summary>
        /// LogicConditions is another nested object, readable through GetTriggerInfoLogicConditions
        /// so its own fields can be set elsewhere.
        /// </summary>
        internal static void SetTriggerInfoLogicConditions(object target, object value) { ((SwitchTriggerConditionInfoDto)target).LogicConditions = (LogicControlConditionDto)value; }
        internal static object GetTriggerInfoLogicConditions(object target) { return ((SwitchTriggerConditionInfoDto)target).LogicConditions; }
        /// <summary>
        /// Builds a switch model by handing the cast switch info to SwitchModel.Load, so settings
        /// and actions written through the setters above before this call are part of the object
        /// Load receives.
        /// </summary>
        internal static object LoadSwitchModel(object target) { return SwitchModel.Load((SwitchInfoDto)target); }
        /// <summary>
        /// NumericCharInfoDto holds several nested parts (graphics, display, special effects,
        /// communication, character, font, keyboard, normal and numeric settings); each has a
        /// setter that replaces the whole part and most have a getter that returns it so its own
        /// fields can be set.
        /// </summary>
        internal static void SetNumericCharInfoGraphicsesProperty(object target, object value) { ((NumericCharInfoDto)target).GraphicsesProperty = (GraphPropertyInfoDto)value; }
        internal static void SetNumericCharInfoDisplaySettings(object target, object value) { ((NumericCharInfoDto)target).DisplaySettings = (DisplaySettingsWithConditionInfoDto)value; }
        internal static object GetNumericCharInfoDisplaySettings(object target) { return ((NumericCharInfoDto)target).DisplaySettings; }
        internal static object GetNumericCharInfoGraphicsesProperty(object target) { return ((NumericCharInfoDto)target).GraphicsesProperty; }
        /// <summary>
        /// The fill setters cast to GraphicsFillDto, which the alias at the top binds to
        /// FenviDor.Components.Graphicses.GraphicsFillDto rather than any other type of that name.
        /// </summary>
        internal static void SetGraphicsFillType(object target, BackgroundFillTypeDto value) { ((GraphicsFillDto)target).FillType = value; }
        /// <summary>
        /// The colour arrives as object and is cast to string, so a non-string value throws while
        /// null is stored as null.
        /// </summary>
        internal static void SetGraphicsFillForegroundColor(object target, object value) { ((GraphicsFillDto)target).ForegroundFillColor = (string)value; }
        internal static void SetGraphicsFillGradientType(object target, GradientTypeDto value) { ((GraphicsFillDto)target).GradientType = value; }
        internal static void SetNumericCharInfoSpecialEffectsProperty(object target, object value) { ((NumericCharInfoDto)target).SpecialEffectsProperty = (NumericCharSpecialEffectsPropertyInfoDto)value; }
        /// <summary>
        /// The version number is stored unchecked; nothing here compares it or changes other fields
        /// because of it.
        /// </summary>
        internal static void SetNumericCharInfoVersion(object target, int value) { ((NumericCharInfoDto)target).Version = value; }
        internal static void SetNumericCharInfoCommunicationSettingNew(object target, object value) { ((NumericCharInfoDto)target).CommunicationSettingNew = (CommunicationSettingDto)value; }
        internal static object GetNumericCharInfoCommunicationSettingNew(object target) { return ((NumericCharInfoDto)target).CommunicationSettingNew; }
        internal static void SetCommunicationSettingConditionControl(object target, object value) { ((CommunicationSettingDto)target).ConditionControl = (ConditionControlDto)value; }
        internal static void SetNumericCharInfoCharSettingData(object target, object value) { ((NumericCharInfoDto)target).CharSettingData = (NumericCharCharSettingDto)value; }
        internal static object GetNumericCharInfoCharSettingData(object target) { return ((NumericCharInfoDto)target).CharSettingData; }
        internal static void SetCharSettingBrowseMode(object target, object value) { ((NumericCharCharSettingDto)target).BrowseMode = (BrowseModeDto)value; }
        internal static object GetCharSettingBrowseMode(object target) { return ((NumericCharCharSettingDto)target).BrowseMode; }
        /// <summary>
        /// ScrollBarWidth is stored as given and is independent of UseScrollBar, which is written
        /// by its own setter.
        /// </summary>
        internal static void SetBrowseModeScrollBarWidth(object target, int value) { ((BrowseModeDto)target).ScrollBarWidth = value; }
        internal static void SetBrowseModeUseScrollBar(object target, bool value) { ((BrowseModeDto)target).UseScrollBar = value; }
        internal static void SetBrowseModeUseSlidingScreen(object target, bool value) { ((BrowseModeDto)target).UseSlidingScreen = value; }
        internal static void SetBrowseModeVersion(object target, int value) { ((BrowseModeDto)target).Version = value; }
        /// <summary>
        /// CharCount, ShowRowCount and TotalRowCount are set separately and never compared here,
        /// so, for example, a ShowRowCount of 10 with a TotalRowCount of 4 is accepted.
        /// </summary>
        internal static void SetCharSettingCharCount(object target, int value) { ((NumericCharCharSettingDto)target).CharCount = value; }
        internal static void SetCharSettingEncoding(object target, object value) { ((NumericCharCharSettingDto)target).Encoding = (EncodingDto)value; }
        internal static void SetCharSettingShowRowCount(object target, int value) { ((NumericCharCharSettingDto)target).ShowRowCount = value; }
        internal static void SetCharSettingTotalRowCount(object target, int value) { ((NumericCharCharSettingDto)target).TotalRowCount = value; }
        internal static void SetNumericCharInfoFontData(object target, object value) { ((NumericCharInfoDto)target).FontData = (NewFontWithPostionDto)value; }
        internal static object GetNumericCharInfoFontData(object target) { return ((NumericCharInfoDto)target).FontData; }
        /// <summary>
        /// Font data is two levels deep: get FontData from the info, then FontPostion or
        /// FontWithStyle from that, and pass those as targets to the alignment or style setters.
        /// </summary>
        internal static void SetFontDataFontPostion(object target, object value) { ((NewFontWithPostionDto)target).FontPostion = (NewFontPostionDto)value; }
        internal static object GetFontDataFontPostion(object target) { return ((NewFontWithPostionDto)target).FontPostion; }
        internal static void SetFontPostionHorizontalAlignment(object target, NumericCharHorizontalAlignmentTypeDto value) { ((NewFontPostionDto)target).HorizontalAlignmentType = value; }
        internal static void SetFontPostionVerticalAlignment(object target, NumericCharVerticalAlignmentTypeDto value) { ((NewFontPostionDto)target).VerticalAlignmentType = value; }
        internal static void SetFontDataFontWithStyle(object target, object value) { ((NewFontWithPostionDto)target).FontWithStyle = (NewFontWithFontStyleDto)value; }
        internal static object GetFontDataFontWithStyle(object target) { return ((NewFontWithPostionDto)target).FontWithStyle; }
        /// <summary>
        /// Casts the target to NewFontDto, so the object passed must be a NewFontDto or a type
        /// derived from it, otherwise InvalidCastException is thrown.
        /// </summary>
        internal static void SetFontIsMonospaced(object target, bool value) { ((NewFontDto)target).IsMonospaced = value; }
        internal static void SetNumericCharInfoKeyBoardData(object target, object value) { ((NumericCharInfoDto)target).KeyBoardData = (NumericCharKeyBoardDto)value; }
        internal static object GetNumericCharInfoKeyBoardData(object target) { return ((NumericCharInfoDto)target).KeyBoardData; }
        /// <summary>
        /// Group and InputOrder are plain integers with no range or uniqueness check here.
        /// </summary>
        internal static void SetKeyBoardDataGroup(object target, int value) { ((NumericCharKeyBoardDto)target).Group = value; }
        internal static void SetKeyBoardDataInputOrder(object target, int value) { ((NumericCharKeyBoardDto)target).InputOrder = value; }
        /// <summary>
        /// Keyboard settings sit three levels below the info: KeyBoardData, then KeyBoard, then
        /// KeyBoardSetting; the Guid setters below act on the last of these.
        /// </summary>
        internal static void SetKeyBoardDataKeyBoard(object target, object value) { ((NumericCharKeyBoardDto)target).KeyBoard = (KeyBoardConfigDto)value; }
        internal static object GetKeyBoardDataKeyBoard(object target) { return ((NumericCharKeyBoardDto)target).KeyBoard; }
        internal static void SetKeyBoardConfigKeyBoardSetting(object target, object value) { ((KeyBoardConfigDto)target).KeyBoardSetting = (KeyBoardSettingDto)value; }
        internal static object GetKeyBoardConfigKeyBoardSetting(object target) { return ((KeyBoardConfigDto)target).KeyBoardSetting; }
        /// <summary>
        /// Stores the id without looking it up, so an id that names no keyboard is stored just the
        /// same.
        /// </summary>
        internal static void SetKeyBoardSettingCharKeyBoardId(object target, Guid value) { ((KeyBoardSettingDto)target).CharKeyBoardId = value; }
        internal static void SetKeyBoardSettingNumberKeyBoardId(object target, Guid value) { ((KeyBoardSettingDto)target).NumberKeyBoardId = value; }
        internal static void SetKeyBoardConfigUsePopKeyBoard(object target, SettingPopKeyDto value) { ((KeyBoardConfigDto)target).UsePopKeyBoard = value; }
        internal static void SetNumericCharInfoNormalData(object target, object value) { ((NumericCharInfoDto)target).NormalData = (NumericCharNormalDto)value; }
        internal static object GetNumericCharInfoNormalData(object target) { return ((NumericCharInfoDto)target).NormalData; }
        internal static void SetNormalDataOperationAttrib(object target, OperationAttribDto value) { ((NumericCharNormalDto)target).OperationAttrib = value; }
        /// <summary>
        /// The read address is cast to AddressDto, as the action addresses above are.
        /// </summary>
        internal static void SetNormalDataReadAddress(object target, object value) { ((NumericCharNormalDto)target).ReadAddress = (AddressDto)value; }
        internal static void SetNumericCharInfoNumericSetingData(object target, object value) { ((NumericCharInfoDto)target).NumericSetingData = (NumericCharNumericSettingDto)value; }
        internal static object GetNumericCharInfoNumericSetingData(object target) { return ((NumericCharInfoDto)target).NumericSetingData; }
        /// <summary>
        /// IntegerValue is stored unchecked; it is not compared here against the limits set through
        /// SetNumericSettingNumericLimit.
        /// </summary>
        internal static void SetNumericSettingIntegerValue(object target, int value) { ((NumericCharNumericSettingDto)target).IntegerValue = value; }
        internal static void SetNumericSettingNumericLimit(object target, object value) { ((NumericCharNumericSettingDto)target).NumericLimit = (NumericLimitDto)value; }
        /// <summary>
        /// Returns the stored NumericLimit typed as object; the caller casts it back to
        /// NumericLimitDto to work with it.
        /// </summary>
        internal static object GetNumericSettingNumericLimit(object target) { return ((NumericCharNumericSettingDto)target).NumericLimit; }
    }
}
