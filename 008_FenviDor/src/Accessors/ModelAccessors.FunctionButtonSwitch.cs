/*
 * Builds one designer switch element from a source model's control settings, a position and a
 * label text, for a switch that either pulses a bit or starts a recipe transfer. BuildSwitchModel
 * fills a new SwitchInfoDto one part at a time through the partial class's paired getter and
 * setter helpers. Control, enable, visibility and display-condition settings are copied from the
 * model, while size, fill, shadow, label font and version stamps are fixed values. The action list
 * gets exactly one entry: a recipe transfer action when recipeId is not Guid.Empty, otherwise a
 * bit pulse action. The finished DTO goes to LoadSwitchModel, and its result is cast to
 * SwitchModel.
 */
using System;
using System.Collections.Generic;
using FenviDor.Components;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.Animation;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.Tag;
using FenviDor.Components.Parts.TimerPart;
using FenviDor.Components.Text;
using FenviDor.Font;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;
using TriggerModeDto = FenviDor.Components.Parts.TimerPart.TriggerModeDto;

namespace Accessors
{
    internal static partial class ModelAccessors
    {
        /// <summary>
        /// The source is used only to reach the services that are checked for the graph library,
        /// and the model supplies the control settings and, in the recipe branch, the recipe
        /// display format. addressInfo matters only in the bit branch when address is null.
        /// useRecipeAddress, recipeAddress and formulaTransferType matter only when recipeId is not
        /// Guid.Empty, and in that branch address becomes the notify address.
        /// </summary>
        private static SwitchModel BuildSwitchModel(object source, object model, object addressInfo, double positionX, double positionY, object text, SwitchFormulaTransferTypeDto formulaTransferType, Guid recipeId, AddressDto address = null, bool useRecipeAddress = false, AddressDto recipeAddress = null)
        {
            // This cast assumes the model's control settings are a ControlSettingsPropertyModel;
            // anything else throws InvalidCastException before any DTO part is built.
            ControlSettingsPropertyModel controlSettings = (ControlSettingsPropertyModel)GetControlSettings(model);

            SwitchInfoDto switchInfo = new SwitchInfoDto();
            // Identity and catalogue fields are fixed values that are not taken from the model;
            // only the unique id is produced per call, by NewUniqueId.
            SetUniqueId(switchInfo, NewUniqueId());
            SetComment(switchInfo, "");
            SetGraphicsName(switchInfo, "关/指示灯");
            SetIconKey(switchInfo, "Icon.FenviDor.BitSetup");
            SetZIndex(switchInfo, 1);
            SetComponentId(switchInfo, 100000);

            // Every later control setting is written to the object read back from switchInfo right
            // after it is attached, so the property must be set before it is read.
            SetControlSettingsProperty(switchInfo, new ControlSettingsPropertyInfoDto());
            object controlProperty = GetControlSettingsProperty(switchInfo);
            SetIsEnabled(controlProperty, GetIsEnabled(controlSettings));
            SetPlaySound(controlProperty, GetPlaySound(controlSettings));
            SetAudioToPlay(controlProperty, GetAudioToPlay(controlSettings));

            // Only Always and Condition are mapped, so any other enable type leaves the DTO's
            // enable type at its default value.
            ControlSettingsEnableType enableType = GetEnableType(controlSettings);
            if (enableType == ControlSettingsEnableType.Always)
            {
                SetEnableType(controlProperty, ControlSettingsEnableTypeDto.Always);
            }
            else if (enableType == ControlSettingsEnableType.Condition)
            {
                SetEnableType(controlProperty, ControlSettingsEnableTypeDto.Condition);
            }

            SetIsShowDirtyMark(controlProperty, GetIsShowDirtyMark(controlSettings));
            SetIsHideWhenNotMatch(controlProperty, GetIsHideWhenNotMatch(controlSettings));

            // The visibility block follows the same attach-then-read pattern: level, permission,
            // logic flag, minimum level and selected permission are copied one to one from the
            // model's visibility info.
            SetVisibilityInfo(controlProperty, new GraphicsVisibilityInfoDto());
            object visibility = GetPropertyVisibilityInfo(controlProperty);
            object modelVisibility = GetModelVisibilityInfo(controlSettings);
            SetIsControlUserLevel(visibility, GetIsControlUserLevel(modelVisibility));
            SetIsControlUserPermission(visibility, GetIsControlUserPermission(modelVisibility));
            SetIsControlLogic(visibility, GetIsControlLogic(modelVisibility));
            SetMinEnableLevel(visibility, GetMinEnableLevel(modelVisibility));
            SetSelectedPermission(visibility, GetSelectedPermission(modelVisibility));
            ((GraphicsVisibilityInfoDto)visibility).ConditionCollection = new List<GraphicsVisibilityConditionInfoDto>();

            // The list is read through a cast with no conversion. A null list or a count of zero
            // leaves the empty ConditionCollection created just above, so the DTO never carries a
            // null collection.
            List<GraphicsConditionSettingModel> modelConditions = ((GraphicsVisibilityModel)modelVisibility).ConditionCollection;
            if (modelConditions != null && GetConditionCount(modelConditions) > 0)
            {
                foreach (GraphicsConditionSettingModel conditionModel in modelConditions)
                {
                    // Each model condition becomes one new DTO condition, appended in the same
                    // order as the source list.
                    GraphicsVisibilityConditionInfoDto condition = new GraphicsVisibilityConditionInfoDto();

                    // A null LogicType, or any value other than AND and OR, leaves the DTO's
                    // LogicType unset.
                    LogicType? logicType = conditionModel.LogicType;
                    if (logicType.HasValue)
                    {
                        if (logicType.GetValueOrDefault() == LogicType.AND)
                        {
                            condition.LogicType = LogicTypeDto.AND;
                        }
                        else if (logicType.GetValueOrDefault() == LogicType.OR)
                        {
                            condition.LogicType = LogicTypeDto.OR;
                        }
                    }

                    // Only Bit and Word conditions get a condition model and an address, each
                    // converted through ToAddressDto with a fresh AddressModel. For any other
                    // address type neither is set, but the comparison values below are still
                    // copied.
                    AddressType addressType = GetConditionModel(conditionModel);
                    if (addressType == AddressType.Bit)
                    {
                        SetConditionModel(condition, AddressTypeDto.Bit);
                        SetBitAddressInfo(condition, ToAddressDto(new AddressModel(), GetBitAddressInfo(conditionModel)));
                    }
                    else if (addressType == AddressType.Word)
                    {
                        SetConditionModel(condition, AddressTypeDto.Word);
                        SetWordAddressInfo(condition, ToAddressDto(new AddressModel(), GetWordAddressInfo(conditionModel)));
                    }

                    SetIsConditionOn(condition, GetIsConditionOn(conditionModel));
                    // A WordConditionInfoDto is created for every condition, bit ones included, so
                    // the comparator and operand fields below are always filled.
                    SetConditionValue(condition, new WordConditionInfoDto());

                    object conditionValue = GetConditionValue(condition);
                    object modelConditionValue = GetModelConditionValue(conditionModel);
                    // The comparators and the A-to-B relationship are each passed through their
                    // To…Dto converter, not assigned directly.
                    SetComparatorA(conditionValue, ToComparatorTypeDto(GetComparatorA(modelConditionValue)));
                    SetComparatorB(conditionValue, ToComparatorTypeDto(GetComparatorB(modelConditionValue)));
                    SetRelationshipAB(conditionValue, ToRelationshipTypeDto(GetRelationshipAB(modelConditionValue)));

                    // Operand A is built from a fresh NumberInfoDto with four fields copied in
                    // turn: number type, constant, variable address and enable flag. Operand B
                    // just below repeats the same steps.
                    SetAValue(conditionValue, new NumberInfoDto());
                    object aValue = GetAValue(conditionValue);
                    object modelAValue = GetModelAValue(modelConditionValue);
                    SetNumberType(aValue, ToNumberTypeDto(GetNumberType(modelAValue)));
                    SetConstant(aValue, GetConstant(modelAValue));
                    SetVariable(aValue, ToAddressInfoDto(GetVariable(modelAValue), GetVariable(modelAValue)));
                    SetEnable(aValue, GetEnable(modelAValue));

                    SetBValue(conditionValue, new NumberInfoDto());
                    object bValue = GetBValue(conditionValue);
                    object modelBValue = GetModelBValue(modelConditionValue);
                    SetNumberType(bValue, ToNumberTypeDto(GetNumberType(modelBValue)));
                    SetConstant(bValue, GetConstant(modelBValue));
                    SetVariable(bValue, ToAddressInfoDto(GetVariable(modelBValue), GetVariable(modelBValue)));
                    SetEnable(bValue, GetEnable(modelBValue));

                    // Each condition is stamped with version 3 just before it is added to the
                    // collection.
                    SetVersion(condition, 3);
                    ((GraphicsVisibilityInfoDto)visibility).ConditionCollection.Add(condition);
                }
            }

            // The visibility enabled flag is copied only after the condition list is complete,
            // which closes the visibility block.
            SetEnabled(visibility, GetEnabled(modelVisibility));
            SetIsAutoPopupPasswordWindow(controlProperty, GetIsAutoPopupPasswordWindow(controlSettings));
            SetMinPressTime(controlProperty, GetMinPressTime(controlSettings));
            SetControlConfirmBeforeOperation(controlProperty, GetIsConfirmBeforeOperation(controlSettings));
            SetControlWaitingTime(controlProperty, GetControlWaitingTime(controlSettings));
            // Record-operation is always false and the operation message starts as an empty
            // TitleSettingInfoDto, whatever the model holds. The surrounding press-time, confirm,
            // waiting, interval, macro and notice fields are copied from controlSettings one to
            // one.
            SetControlRecordOperation(controlProperty, false);
            SetControlOperationMessage(controlProperty, new TitleSettingInfoDto());
            SetControlMinInterval(controlProperty, GetControlMinInterval(controlSettings));
            SetControlTriggerMacroBefore(controlProperty, GetControlTriggerMacroBefore(controlSettings));
            SetControlTriggerMacroAfter(controlProperty, GetControlTriggerMacroAfter(controlSettings));
            SetControlTriggerMacroBeforeFlag(controlProperty, IsControlTriggerMacroBefore(controlSettings));
            SetControlTriggerMacroAfterFlag(controlProperty, IsControlTriggerMacroAfter(controlSettings));
            SetControlNoticeBitAddressBefore(controlProperty, IsControlNoticeBitAddressBefore(controlSettings));
            SetControlNoticeBitAddressAfter(controlProperty, IsControlNoticeBitAddressAfter(controlSettings));
            SetControlNoticeWordAddressBefore(controlProperty, IsControlNoticeWordAddressBefore(controlSettings));
            SetControlNoticeWordAddressAfter(controlProperty, IsControlNoticeWordAddressAfter(controlSettings));

            // The switch is 50 by 50 at the given coordinates. It can't shrink below 50 in either
            // direction and has no upper size limit, since both maximums are positive infinity.
            SetSwitchDisplaySettings(switchInfo, new DisplaySettingsWithConditionInfoDto());
            object displaySettings = GetSwitchDisplaySettings(switchInfo);
            SetDisplaySettingsPosition(displaySettings, new GraphicsPositionDto());
            object position = GetDisplaySettingsPosition(displaySettings);
            SetPositionHeight(position, 50d);
            SetPositionMinHeight(position, 50d);
            SetPositionMaxHeight(position, double.PositiveInfinity);
            SetPositionMaxWidth(position, double.PositiveInfinity);
            SetPositionMinWidth(position, 50d);
            SetPositionWidth(position, 50d);
            SetPositionX(position, positionX);
            SetPositionY(position, positionY);
            // Display settings are stamped version 4, and their part without position gets a new,
            // empty ConditionControlDto.
            SetDisplaySettingsVersion(displaySettings, 4);
            SetDisplaySettingsWithoutPosition(displaySettings, new DisplaySettingsWithoutPositionDto());
            SetDisplaySettingsConditionControl(GetDisplaySettingsWithoutPosition(displaySettings), new ConditionControlDto());

            // The graph property holds two appearance states whose fill, border and shadow are
            // identical. A change to one state's look has to be repeated in the other to keep them
            // matching.
            SetSwitchGraphProperty(switchInfo, new GraphPropertyInfoDto());
            object graphProperty = GetSwitchGraphProperty(switchInfo);
            ((GraphPropertyInfoDto)graphProperty).GraphStateInfos = new List<GraphStateInfoDto>();

            // The first state never sets an index, so it keeps the default. The shadow offsets are
            // passed as strings, not numbers.
            GraphStateInfoDto graphState = new GraphStateInfoDto();
            SetGraphStateBorderColor(graphState, "#00000000");
            SetGraphStateFill(graphState, new GraphicsFillDto());
            object fill = GetGraphStateFill(graphState);
            SetFillBackgroundColor(fill, "Black");
            SetGraphicsFillForegroundColor(fill, "White");
            ((GraphicsFillDto)fill).GradientOrientation = FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationTypeDto.Vertical;
            SetFillTextureUri(fill, "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png");
            SetFillUseFill(fill, true);
            SetGraphStateShadowColor(graphState, "Black");
            SetGraphStateShadowOffsetX(graphState, "4");
            SetGraphStateShadowOffsetY(graphState, "4");
            ((GraphPropertyInfoDto)graphProperty).GraphStateInfos.Add(graphState);

            graphState = new GraphStateInfoDto();
            SetGraphStateBorderColor(graphState, "#00000000");
            SetGraphStateFill(graphState, new GraphicsFillDto());
            fill = GetGraphStateFill(graphState);
            SetFillBackgroundColor(fill, "Black");
            SetGraphicsFillForegroundColor(fill, "White");
            ((GraphicsFillDto)fill).GradientOrientation = FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationTypeDto.Vertical;
            SetFillTextureUri(fill, "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png");
            SetFillUseFill(fill, true);
            // Only the second state sets an index, 1, which is what tells it apart from the first.
            SetGraphStateIndex(graphState, 1);
            SetGraphStateShadowColor(graphState, "Black");
            SetGraphStateShadowOffsetX(graphState, "4");
            SetGraphStateShadowOffsetY(graphState, "4");
            ((GraphPropertyInfoDto)graphProperty).GraphStateInfos.Add(graphState);

            // The fixed graph id is referenced only when the graph library behind the source's
            // services contains it. Otherwise UseGraph is false and GraphId keeps its default.
            if (GraphLibraryExists(ExtractValue(GetServices(source)), ParseGuid("6c0b37b8-46de-462f-849b-00c213bbc81b")))
            {
                SetGraphId(graphProperty, ParseGuid("6c0b37b8-46de-462f-849b-00c213bbc81b"));
                SetGraphUseGraph(graphProperty, true);
            }
            else
            {
                SetGraphUseGraph(graphProperty, false);
            }
            // The graph property and the whole switch get their own version stamps, 2 and 7,
            // separate from the condition and display versions above.
            SetGraphVersion(graphProperty, 2);
            SetSwitchVersion(switchInfo, 7);

            // The dynamic graph is marked as a switch component, and its control address is a new
            // bit address from CreateBitAddress, not the switch's action address.
            SetSwitchDynamicGraphInfo(switchInfo, new DynamicGraphInfoDto());
            object dynamicGraph = GetSwitchDynamicGraphInfo(switchInfo);
            SetDynamicGraphComponentType(dynamicGraph, ComponentTypeDto.Switch);
            SetDynamicGraphControlAddress(dynamicGraph, CreateBitAddress());

            // The indicator is left as an empty IndicatorDto. The tag is centred, with overflow
            // handling and language independence turned on, and gets a new animation and a new
            // margin.
            SetSwitchIndicator(switchInfo, new IndicatorDto());
            SetSwitchTag(switchInfo, new TagDto());
            object tag = GetSwitchTag(switchInfo);
            SetTagAnimation(tag, new AnimationDto());
            SetTagHorizontalAlignment(tag, HorizontalAlignmentDto.Center);
            SetTagDecisionOverflow(tag, true);
            SetTagLanguageIndependent(tag, true);
            SetTagMargin(tag, new ThicknessDto());
            ((TagDto)tag).Statuses = new List<TagStatusDto>();

            // A single tag status holds two language entries, ids 1 and 2. Both show the same text
            // with identical font settings: centred, black, size 16 and vector type. Editing one
            // entry without the other makes the two languages look different.
            TagStatusDto tagStatus = new TagStatusDto();
            tagStatus.Items = new List<TagStatusLanguageDto>();

            // The font is reached through two levels, font style and then font, and each level
            // must be attached before it is read back for the next setter.
            TagStatusLanguageDto statusLanguage = new TagStatusLanguageDto();
            SetTagStatusHorizontalAlignment(statusLanguage, HorizontalAlignmentDto.Center);
            SetTagStatusLanguageId(statusLanguage, 1);
            SetTagStatusMargin(statusLanguage, new ThicknessDto());
            SetTagStatusText(statusLanguage, text);
            SetTagStatusVerticalAlignment(statusLanguage, VerticalAlignmentDto.Center);
            SetTagStatusFontStyle(statusLanguage, new NewFontWithFontStyleDto());
            SetFontStyleFont(GetTagStatusFontStyle(statusLanguage), new NewFontDto());
            object font = GetFontStyleFont(GetTagStatusFontStyle(statusLanguage));
            SetFontAdvanced(font, new NewFontAdvancedSettingsDto());
            SetFontHorizontalScaling(GetFontAdvanced(font), 100);
            SetFontAlignment(font, FontAlignmentDto.Center);
            SetFontColor(font, "#FF000000");
            SetFontName(font, "Alibaba PuHuiTi");
            SetFontSize(font, 16d);
            SetFontType(font, FontTypeDto.Vector);
            SetFontVersion(font, 1);
            SetTagStatusVersion(statusLanguage, 1);
            tagStatus.Items.Add(statusLanguage);

            // The second language entry repeats the first step for step, differing only in
            // language id 2.
            statusLanguage = new TagStatusLanguageDto();
            SetTagStatusHorizontalAlignment(statusLanguage, HorizontalAlignmentDto.Center);
            SetTagStatusLanguageId(statusLanguage, 2);
            SetTagStatusMargin(statusLanguage, new ThicknessDto());
            SetTagStatusText(statusLanguage, text);
            SetTagStatusVerticalAlignment(statusLanguage, VerticalAlignmentDto.Center);
            SetTagStatusFontStyle(statusLanguage, new NewFontWithFontStyleDto());
            SetFontStyleFont(GetTagStatusFontStyle(statusLanguage), new NewFontDto());
            font = GetFontStyleFont(GetTagStatusFontStyle(statusLanguage));
            SetFontAdvanced(font, new NewFontAdvancedSettingsDto());
            SetFontHorizontalScaling(GetFontAdvanced(font), 100);
            SetFontAlignment(font, FontAlignmentDto.Center);
            SetFontColor(font, "#FF000000");
            SetFontName(font, "Alibaba PuHuiTi");
            SetFontSize(font, 16d);
            SetFontType(font, FontTypeDto.Vector);
            SetFontVersion(font, 1);
            SetTagStatusVersion(statusLanguage, 1);
            tagStatus.Items.Add(statusLanguage);

            ((TagDto)tag).Statuses.Add(tagStatus);
            // The tag's text source is the Tag type, which matches the text placed in both status
            // entries above.
            SetTagUsingType(tag, TextUsingTypeDto.Tag);
            SetTagVerticalAlignment(tag, VerticalAlignmentDto.Center);

            // The switch is turned on, and it starts with a new, empty action list that receives
            // exactly one action below.
            SetSwitchInfoSwitchSettings(switchInfo, new SwitchSettingsDto());
            object switchSettings = GetSwitchInfoSwitchSettings(switchInfo);
            SetSwitchSettingsUseSwitch(switchSettings, true);
            ((SwitchSettingsDto)switchSettings).ActionList = new List<SwitchActionBaseDto>();

            // A non-empty recipeId chooses the recipe transfer action, while Guid.Empty chooses
            // the bit pulse action.
            if (IsGuidDifferent(recipeId, Guid.Empty))
            {
                RecipeTransferSwitchActionDto recipeAction = new RecipeTransferSwitchActionDto();
                // The recipe address takes the place of the recipe id only when useRecipeAddress
                // is true and the model's normal recipe display format reads 1; then the id is
                // Guid.Empty. Otherwise the action keeps recipeId with a blank AddressDto. For
                // example, a non-empty recipeId with useRecipeAddress true but format 0 still
                // takes the id route.
                if (useRecipeAddress && GetShowModelDataDisplayFormat(GetRecipeNormalDataShowDataConfig(GetRecipeDisplayNormalSetting(model))) == 1)
                {
                    SetRecipeTransferActionRecipeId(recipeAction, Guid.Empty);
                    SetRecipeTransferActionAddress(recipeAction, recipeAddress);
                }
                else
                {
                    SetRecipeTransferActionRecipeId(recipeAction, recipeId);
                    SetRecipeTransferActionAddress(recipeAction, new AddressDto());
                }
                SetRecipeTransferActionExecutionCondition(recipeAction, SwitchExecutionConditionTypeDto.Action);
                SetRecipeTransferActionExecutionCondition(recipeAction, SwitchExecutionConditionTypeDto.Action);
                // The recipe transfer fires on key down as a bit function and uses the caller's
                // formulaTransferType.
                SetRecipeTransferActionAction(recipeAction, SwitchActionTypeDto.KeyDown);
                SetRecipeTransferActionFunction(recipeAction, SwitchFunctionTypeDto.Bit);
                SetRecipeTransferActionFormulaTransfer(recipeAction, formulaTransferType);
                SetRecipeTransferActionIsNotifyAddress(recipeAction, false);
                // The address parameter is stored as the notify address, but notification stays
                // off because of the flag set just above.
                SetRecipeTransferActionNotifyAddress(recipeAction, address);
                ((SwitchSettingsDto)switchSettings).ActionList.Add(recipeAction);
            }
            else
            {
                // The bit action fires on key down and sends an on pulse with a pulse width of 2.
                BitSwitchActionDto bitAction = new BitSwitchActionDto();
                SetBitSwitchActionExecutionCondition(bitAction, SwitchExecutionConditionTypeDto.Action);
                SetBitSwitchActionAction(bitAction, SwitchActionTypeDto.KeyDown);
                SetBitSwitchActionFunction(bitAction, SwitchFunctionTypeDto.Bit);
                SetBitSwitchActionFuncType(bitAction, SwitchBitFuncTypeDto.OnPulse);
                SetBitSwitchActionPulseWidth(bitAction, 2);
                // An explicit address takes priority. Only when it is null is addressInfo
                // converted with ConvertAddressInfoToNew and used instead.
                if (address == null)
                {
                    SetBitSwitchActionAddress(bitAction, ConvertAddressInfoToNew(addressInfo));
                }
                else
                {
                    SetBitSwitchActionAddress(bitAction, address);
                }
                // The register trigger is set to bit status, off to on, with a default bit address
                // and a default word address. Its logic condition list is created empty rather
                // than left null.
                SetBitSwitchActionRegisterTriggerSettings(bitAction, new SwitchTriggerConditionInfoDto());
                object triggerSettings = GetBitSwitchActionRegisterTriggerSettings(bitAction);
                SetTriggerInfoTriggerCondition(triggerSettings, TriggerConditionDto.BitStatus);
                SetTriggerInfoTriggerMode(triggerSettings, TriggerModeDto.OffToOn);
                SetTriggerInfoTriggerBitAddress(triggerSettings, ConvertAddressInfoToNew(CreateBitAddress()));
                SetTriggerInfoTriggerWordAddress(triggerSettings, ConvertAddressInfoToNew(CreateWordAddress()));
                SetTriggerInfoLogicConditions(triggerSettings, new LogicControlConditionDto());
                ((LogicControlConditionDto)GetTriggerInfoLogicConditions(triggerSettings)).LogicConditionItems = new List<LogicConditionItemDto>();
                ((SwitchSettingsDto)switchSettings).ActionList.Add(bitAction);
            }

            // LoadSwitchModel turns the filled DTO into the returned model. The cast throws
            // InvalidCastException if the result is not a SwitchModel.
            return (SwitchModel)LoadSwitchModel(switchInfo);
        }
    }
}
