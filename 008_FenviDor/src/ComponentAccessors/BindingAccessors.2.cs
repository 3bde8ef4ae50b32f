/*
 * Builds one switch component for a recipe control and returns it as a SwitchModel. A single
 * static method first copies the recipe control's control settings and visibility conditions into
 * a new SwitchInfoDto. It then fills in fixed size, appearance and label values, attaches one
 * switch action, and hands the finished DTO to LoadSwitchModel. Data moves one way, from the model
 * objects reached through the recipe control and the context into newly created DTOs, through the
 * class's getter and setter helpers. The action depends on the recipe id: a non-empty id gives a
 * recipe transfer action, and an empty id gives a bit toggle action on the given or default bit
 * address.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AddressDto = FenviDor.Hmi.Address.AddressDto;
using AddressModel = FenviDor.Hmi.Models.Address.AddressModel;
using AddressType = FenviDor.Hmi.Address.AddressType;
using AddressTypeDto = FenviDor.Models.HMI.AddressTypeDto;
using AnimationDto = FenviDor.Components.Parts.Animation.AnimationDto;
using BitSwitchActionDto = FenviDor.Components.Parts.SwitchNew.BitSwitchActionDto;
using ComponentTypeDto = FenviDor.Components.ComponentTypeDto;
using ConditionControlDto = FenviDor.Components.Common.Condition.ConditionControlDto;
using ControlSettingsEnableType = FenviDor.Hmi.Components.Parts.ControlSettingsEnableType;
using ControlSettingsEnableTypeDto = FenviDor.Components.Parts.ControlSettingsEnableTypeDto;
using ControlSettingsPropertyInfoDto = FenviDor.Components.Parts.ControlSettingsPropertyInfoDto;
using ControlSettingsPropertyModel = FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel;
using DisplaySettingsWithConditionInfoDto = FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto;
using DisplaySettingsWithoutPositionDto = FenviDor.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionDto;
using DynamicGraphInfoDto = FenviDor.Components.Graphicses.DynamicGraphInfoDto;
using FontAlignmentDto = FenviDor.Models.HMI.FontAlignmentDto;
using FontTypeDto = FenviDor.Models.HMI.FontTypeDto;
using GraphicsConditionSettingModel = FenviDor.Hmi.Models.GraphicsConditionSettingModel;
using GraphicsFillDto = FenviDor.Components.Graphicses.GraphicsFillDto;
using GraphicsPositionDto = FenviDor.GraphicsDesign.GraphicsPositionDto;
using GraphicsVisibilityConditionInfoDto = FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto;
using GraphicsVisibilityInfoDto = FenviDor.Components.GraphicsVisibilityInfoDto;
using GraphicsVisibilityModel = FenviDor.Hmi.Models.Components.GraphicsVisibilityModel;
using GraphPropertyInfoDto = FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto;
using GraphStateInfoDto = FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto;
using HorizontalAlignmentDto = FenviDor.Components.Text.HorizontalAlignmentDto;
using IndicatorDto = FenviDor.Components.Parts.Indicator.IndicatorDto;
using LogicConditionItemDto = FenviDor.Components.Common.Condition.LogicConditionItemDto;
using LogicControlConditionDto = FenviDor.Components.Common.Condition.LogicControlConditionDto;
using LogicType = FenviDor.Hmi.LogicType;
using LogicTypeDto = FenviDor.Models.HMI.LogicTypeDto;
using NewFontAdvancedSettingsDto = FenviDor.Font.NewFontAdvancedSettingsDto;
using NewFontDto = FenviDor.Font.NewFontDto;
using NewFontWithFontStyleDto = FenviDor.Font.NewFontWithFontStyleDto;
using NumberInfoDto = FenviDor.Models.HMI.NumberInfoDto;
using RecipeTransferSwitchActionDto = FenviDor.Components.Parts.SwitchNew.RecipeTransferSwitchActionDto;
using SwitchActionBaseDto = FenviDor.Components.Parts.SwitchNew.SwitchActionBaseDto;
using SwitchActionTypeDto = FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto;
using SwitchBitFuncTypeDto = FenviDor.Components.Parts.SwitchPart.SwitchBitFuncTypeDto;
using SwitchExecutionConditionTypeDto = FenviDor.Components.Parts.SwitchPart.SwitchExecutionConditionTypeDto;
using SwitchFormulaTransferTypeDto = FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferTypeDto;
using SwitchFunctionTypeDto = FenviDor.Components.Parts.SwitchPart.SwitchFunctionTypeDto;
using SwitchInfoDto = FenviDor.Components.Parts.SwitchPart.SwitchInfoDto;
using SwitchModel = FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchModel;
using SwitchSettingsDto = FenviDor.Components.Parts.SwitchNew.SwitchSettingsDto;
using SwitchTriggerConditionInfoDto = FenviDor.Components.Parts.SwitchPart.SwitchTriggerConditionInfoDto;
using TagDto = FenviDor.Components.Parts.Tag.TagDto;
using TagStatusDto = FenviDor.Components.Parts.Tag.TagStatusDto;
using TagStatusLanguageDto = FenviDor.Components.Parts.Tag.TagStatusLanguageDto;
using TextUsingTypeDto = FenviDor.Components.Text.TextUsingTypeDto;
using ThicknessDto = FenviDor.Components.Text.ThicknessDto;
using TitleSettingInfoDto = FenviDor.Models.HMI.TitleSettingInfoDto;
using TriggerConditionDto = FenviDor.Components.Parts.TimerPart.TriggerConditionDto;
using TriggerModeDto = FenviDor.Components.Parts.TimerPart.TriggerModeDto;
using VerticalAlignmentDto = FenviDor.Components.Text.VerticalAlignmentDto;
using WordConditionInfoDto = FenviDor.Models.HMI.WordConditionInfoDto;

namespace ComponentAccessors {
    internal static partial class BindingAccessors {
        /// <summary>
        /// context is used only for the graph lookup, and defaultBitAddress only on the bit path
        /// when address is null. address is used on both paths: it is the notify address of a
        /// recipe action or the target of a bit action. positionX and positionY become the switch's
        /// position, and statusText goes into both label language entries. NoInlining stops the JIT
        /// from inlining this method into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static SwitchModel CreateSwitchModel(object context, object recipeControl, object defaultBitAddress, double positionX, double positionY, object statusText, SwitchFormulaTransferTypeDto formulaTransferType, Guid recipeId, AddressDto address = null, bool useRecipeAddress = false, AddressDto recipeAddress = null) {
            // Every control-setting value copied below is read from this one settings object,
            // viewed as a ControlSettingsPropertyModel.
            var controlSettings = (ControlSettingsPropertyModel)GetRecipeControlSettings(recipeControl);

            var switchInfo = new SwitchInfoDto();
            // CreateNewGuid supplies the unique id on each call, and the comment starts as an
            // empty string.
            SetUniqueId(switchInfo, CreateNewGuid());
            SetComment(switchInfo, "");
            // The graphics name, icon key, z-index 1 and component id 100000 are constants, so
            // they are the same for every switch this method builds.
            SetGraphicsName(switchInfo, "关/指示灯");
            SetIconKey(switchInfo, "Icon.FenviDor.BitSetup");
            SetZIndex(switchInfo, 1);
            SetComponentId(switchInfo, 100000);

            // The property object is created and then read back, so the setters that follow all
            // write into that same new instance. Every nested DTO below is built with the same
            // create-then-get pattern.
            SetControlSettingsProperty(switchInfo, new ControlSettingsPropertyInfoDto());
            var controlProperty = GetControlSettingsProperty(switchInfo);
            SetIsEnabled(controlProperty, GetIsEnabled(controlSettings));
            SetPlaySound(controlProperty, GetPlaySound(controlSettings));
            SetAudioToPlay(controlProperty, GetAudioToPlay(controlSettings));
            // Only Always and Conditional are mapped. Any other enable type leaves the DTO's
            // enable type at the value a new ControlSettingsPropertyInfoDto starts with.
            ControlSettingsEnableType enableType = GetEnableType(controlSettings);
            if (enableType == ControlSettingsEnableType.Always) {
                SetEnableType(controlProperty, ControlSettingsEnableTypeDto.Always);
            } else if (enableType == ControlSettingsEnableType.Conditional) {
                SetEnableType(controlProperty, ControlSettingsEnableTypeDto.Conditional);
            }
            SetIsShowDirtyMark(controlProperty, GetIsShowDirtyMark(controlSettings));
            SetIsHideWhenNotMatch(controlProperty, GetIsHideWhenNotMatch(controlSettings));

            // The user-level, permission and logic flags, the minimum enable level and the
            // selected permission (read through I9dDrmUbqui4noqL4Lpn) are copied from the model's
            // visibility info. The condition list is created empty, so it exists even when the
            // model has no conditions.
            SetVisibilityInfo(controlProperty, new GraphicsVisibilityInfoDto());
            var visibilityInfo = GetVisibilityInfo(controlProperty);
            var modelVisibility = GetModelVisibilityInfo(controlSettings);
            SetIsControlUserLevel(visibilityInfo, GetIsControlUserLevel(modelVisibility));
            SetIsControlUserPermission(visibilityInfo, GetIsControlUserPermission(modelVisibility));
            SetIsControlLogic(visibilityInfo, GetIsControlLogic(modelVisibility));
            SetMinEnableLevel(visibilityInfo, GetMinEnableLevel(modelVisibility));
            SetSelectedPermission(visibilityInfo, I9dDrmUbqui4noqL4Lpn(modelVisibility));
            ((GraphicsVisibilityInfoDto)visibilityInfo).ConditionCollection = new List<GraphicsVisibilityConditionInfoDto>();

            // A null or empty model collection skips the loop, which leaves the DTO with an empty
            // list instead of null.
            var conditions = ((GraphicsVisibilityModel)modelVisibility).ConditionCollection;
            if (conditions != null && GetConditionCount(conditions) > 0) {
                foreach (GraphicsConditionSettingModel item in conditions) {
                    var condition = new GraphicsVisibilityConditionInfoDto();
                    // A null LogicType, or any value other than And or Or, leaves the condition's
                    // LogicType unset. For example, a model item with LogicType.Or becomes
                    // LogicTypeDto.Or.
                    LogicType? itemLogicType = item.LogicType;
                    if (itemLogicType.HasValue) {
                        LogicType logicType = itemLogicType.GetValueOrDefault();
                        if (logicType == LogicType.And) {
                            condition.LogicType = LogicTypeDto.And;
                        } else if (logicType == LogicType.Or) {
                            condition.LogicType = LogicTypeDto.Or;
                        }
                    }

                    // A Bit condition gets only a bit address and a Word condition only a word
                    // address, each converted with ConvertAddressModelToDto and a new
                    // AddressModel. Any other address type gets neither an address nor a condition
                    // model.
                    AddressType conditionModel = GetConditionModel(item);
                    if (conditionModel == AddressType.Bit) {
                        SetConditionModel(condition, AddressTypeDto.Bit);
                        SetBitAddressInfo(condition, ConvertAddressModelToDto(new AddressModel(), GetBitAddressInfo(item)));
                    } else if (conditionModel == AddressType.Word) {
                        SetConditionModel(condition, AddressTypeDto.Word);
                        SetWordAddressInfo(condition, ConvertAddressModelToDto(new AddressModel(), GetWordAddressInfo(item)));
                    }

                    // The on flag is copied first. The word comparison is then rebuilt from the
                    // setting value that l3NBfjUbrI0AwdsQ7xV2 returns for the item: comparator A,
                    // comparator B and the A-B relationship are each converted to their DTO form.
                    SetIsConditionOn(condition, GetIsConditionOn(item));
                    SetConditionValue(condition, new WordConditionInfoDto());
                    var conditionValue = GetConditionValue(condition);
                    var settingValue = l3NBfjUbrI0AwdsQ7xV2(item);
                    SetComparatorA(conditionValue, ConvertComparatorToDto(GetComparatorA(settingValue)));
                    SetComparatorB2(conditionValue, ConvertComparatorToDto(GetComparatorB(settingValue)));
                    SetRelationshipAB(conditionValue, ConvertRelationshipToDto(GetRelationshipAB(settingValue)));

                    // Operand A is a new NumberInfoDto filled from the model's A value, field by
                    // field: number type, constant, variable address and enable flag.
                    SetAValue(conditionValue, new NumberInfoDto());
                    var modelA = GetModelAValue(settingValue);
                    var valueA = GetAValue(conditionValue);
                    SetNumberType(valueA, ConvertNumberTypeToDto(GetNumberType(modelA)));
                    SetConstant(valueA, GetConstant(modelA));
                    SetVariable(valueA, ConvertVariableAddressToDto(GetVariable(modelA), GetVariable(modelA)));
                    SetEnable(valueA, GetEnable(modelA));

                    // Operand B follows exactly the same steps as A, but reads the model's B
                    // value.
                    SetBValue(conditionValue, new NumberInfoDto());
                    var modelB = GetModelBValue(settingValue);
                    var valueB = GetBValue(conditionValue);
                    SetNumberType(valueB, ConvertNumberTypeToDto(GetNumberType(modelB)));
                    SetConstant(valueB, GetConstant(modelB));
                    SetVariable(valueB, ConvertVariableAddressToDto(GetVariable(modelB), GetVariable(modelB)));
                    SetEnable(valueB, GetEnable(modelB));

                    // Each converted condition is stamped with version 3 and appended to the list
                    // created earlier, in the same order as the model collection.
                    SetVersion(condition, 3);
                    ((GraphicsVisibilityInfoDto)GetVisibilityInfo(controlProperty)).ConditionCollection.Add(condition);
                }
            }

            // The visibility enabled flag is copied from the model only after all conditions have
            // been converted.
            SetEnabled(visibilityInfo, GetEnabled(modelVisibility));
            // The remaining options are copied one to one from the model settings. These are the
            // password popup, minimum press time, confirmation, waiting time, minimum interval,
            // macros before and after, and the bit and word notice flags before and after.
            SetIsAutoPopupPasswordWindow(controlProperty, GetIsAutoPopupPasswordWindow(controlSettings));
            SetMinPressTime(controlProperty, GetMinPressTime(controlSettings));
            SetIsConfirmBeforeOperation(controlProperty, GetIsConfirmBeforeOperation(controlSettings));
            SetWaitingTime2(controlProperty, GetWaitingTime(controlSettings));
            // Whatever the model holds, operation recording is set to false and the operation
            // message is a new, empty TitleSettingInfoDto.
            SetIsRecordOperation2(controlProperty, false);
            SetOperationMsg(controlProperty, new TitleSettingInfoDto());
            SetMinInterval(controlProperty, GetMinInterval(controlSettings));
            SetTriggerMacroBefore(controlProperty, GetTriggerMacroBefore(controlSettings));
            SetTriggerMacroAfter(controlProperty, GetTriggerMacroAfter(controlSettings));
            SetIsTriggerMacroBefore(controlProperty, GetIsTriggerMacroBefore(controlSettings));
            SetIsTriggerMacroAfter(controlProperty, GetIsTriggerMacroAfter(controlSettings));
            SetIsNoticeBitAddressBefore(controlProperty, GetIsNoticeBitAddressBefore(controlSettings));
            SetIsNoticeBitAddressAfter(controlProperty, GetIsNoticeBitAddressAfter(controlSettings));
            SetIsNoticeWordAddressBefore(controlProperty, GetIsNoticeWordAddressBefore(controlSettings));
            SetIsNoticeWordAddressAfter(controlProperty, GetIsNoticeWordAddressAfter(controlSettings));

            // The display settings describe a 50 by 50 box at the caller's position. For example,
            // positionX 120 and positionY 40 give a 50x50 switch whose position is 120,40.
            SetSwitchDisplaySettings(switchInfo, new DisplaySettingsWithConditionInfoDto());
            var displaySettings = GetSwitchDisplaySettings(switchInfo);
            SetDisplayPosition(displaySettings, new GraphicsPositionDto());
            var position = GetDisplayPosition(displaySettings);
            // The width and height start at 50, and their minimums are also 50. Their maximums are
            // positive infinity, so there is no upper bound.
            SetPositionHeight(position, 50d);
            SetPositionMinHeight(position, 50d);
            SetPositionMaxHeight(position, double.PositiveInfinity);
            SetPositionMaxWidth(position, double.PositiveInfinity);
            SetPositionMinWidth(position, 50d);
            SetPositionWidth(position, 50d);
            SetPositionX(position, positionX);
            SetPositionY(position, positionY);
            // The display settings get version 4 and an empty DisplaySettingsWithoutPositionDto. A
            // new ConditionControlDto is attached to the object that GetDisplaySettings3 returns.
            SetDisplayVersion(displaySettings, 4);
            SetDisplaySettings(displaySettings, new DisplaySettingsWithoutPositionDto());
            SetConditionControl(GetDisplaySettings3(displaySettings), new ConditionControlDto());

            // The graph property holds a list of graph states, which starts empty and receives
            // exactly two entries below.
            SetGraphProperty(switchInfo, new GraphPropertyInfoDto());
            var graphProperty = (GraphPropertyInfoDto)GetGraphProperty(switchInfo);
            graphProperty.GraphStateInfos = new List<GraphStateInfoDto>();

            // First state: same border color as the second, black background, white foreground,
            // vertical gradient, the fixed texture with fill enabled, and a black shadow at offset
            // 4,4.
            var graphState = new GraphStateInfoDto();
            SetGraphBorderColor(graphState, "#00000000");
            SetGraphFill(graphState, new GraphicsFillDto());
            SetFillBackgroundColor(GetGraphFill(graphState), "Black");
            SetGraphicsFillForegroundFillColor(GetGraphFill(graphState), "White");
            ((GraphicsFillDto)GetGraphFill(graphState)).GradientOrientation = FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationTypeDto.Vertical;
            SetFillTextureUri(GetGraphFill(graphState), "pack://application:,,,/FenviDor.Models;component/Images/Textures/texture00200.png");
            SetFillUseFill(GetGraphFill(graphState), true);
            SetGraphShadowColor(graphState, "Black");
            SetGraphShadowOffsetX(graphState, "4");
            SetGraphShadowOffsetY(graphState, "4");
            graphProperty.GraphStateInfos.Add(graphState);

            // The second state copies every value of the first state.
            graphState = new GraphStateInfoDto();
            SetGraphBorderColor(graphState, "#00000000");
            SetGraphFill(graphState, new GraphicsFillDto());
            SetFillBackgroundColor(GetGraphFill(graphState), "Black");
            SetGraphicsFillForegroundFillColor(GetGraphFill(graphState), "White");
            ((GraphicsFillDto)GetGraphFill(graphState)).GradientOrientation = FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationTypeDto.Vertical;
            SetFillTextureUri(GetGraphFill(graphState), "pack://application:,,,/FenviDor.Models;component/Images/Textures/texture00200.png");
            SetFillUseFill(GetGraphFill(graphState), true);
            // Graph index 1 is the only difference from the first state, which leaves the index at
            // its default.
            SetGraphIndex(graphState, 1);
            SetGraphShadowColor(graphState, "Black");
            SetGraphShadowOffsetX(graphState, "4");
            SetGraphShadowOffsetY(graphState, "4");
            graphProperty.GraphStateInfos.Add(graphState);

            // The fixed graph id is used only when the services from the context report having
            // that graph. Otherwise UseGraph is false and GraphId is left unset.
            if (HasGraph(UnwrapObject(GetServices(context)), ParseGuid("6c0b37b8-46de-462f-849b-00c213bbc81b"))) {
                SetGraphId(graphProperty, ParseGuid("6c0b37b8-46de-462f-849b-00c213bbc81b"));
                SetGraphUseGraph(graphProperty, true);
            } else {
                SetGraphUseGraph(graphProperty, false);
            }
            // The graph property version 2 and switch version 7 are constants.
            SetGraphVersion(graphProperty, 2);
            SetSwitchVersion(switchInfo, 7);

            // The dynamic graph info is typed as a switch and takes its control address from
            // GetBitAddressInfo(). The indicator is a new, empty IndicatorDto.
            SetSwitchDynamicGraphInfo(switchInfo, new DynamicGraphInfoDto());
            var dynamicGraph = GetSwitchDynamicGraphInfo(switchInfo);
            SetDynamicGraphComponentType(dynamicGraph, ComponentTypeDto.Switch);
            SetDynamicGraphControlAddress(dynamicGraph, GetBitAddressInfo());
            SetSwitchIndicator(switchInfo, new IndicatorDto());

            // The tag is centered, does overflow decision and is language independent. It ends up
            // with exactly one status that holds two language entries.
            SetSwitchTag(switchInfo, new TagDto());
            var tag = (TagDto)GetSwitchTag(switchInfo);
            SetTagAnimation(tag, new AnimationDto());
            SetTagHorizontalAlignment(tag, HorizontalAlignmentDto.Center);
            SetTagIsDecisionOverflow(tag, true);
            SetTagIsLanguageIndependent(tag, true);
            SetTagMargin(tag, new ThicknessDto());
            tag.Statuses = new List<TagStatusDto>();

            var tagStatus = new TagStatusDto();
            tagStatus.Items = new List<TagStatusLanguageDto>();

            // First language entry: id 1, centered, text from statusText through
            // JUuvuLUS2Ogff0ZdVdeg. Its font is size 16, color #FF000000, Regular, with horizontal
            // scaling 100 and font version 1.
            var statusLanguage = new TagStatusLanguageDto();
            SetTagStatusHorizontalAlignment(statusLanguage, HorizontalAlignmentDto.Center);
            SetTagStatusLanguageId(statusLanguage, 1);
            SetTagStatusMargin(statusLanguage, new ThicknessDto());
            JUuvuLUS2Ogff0ZdVdeg(statusLanguage, statusText);
            SetTagStatusVerticalAlignment(statusLanguage, VerticalAlignmentDto.Center);
            SetTagStatusFontStyle(statusLanguage, new NewFontWithFontStyleDto());
            SetFontStyleFont(GetTagStatusFontStyle(statusLanguage), new NewFontDto());
            var font = GetFontStyleFont(GetTagStatusFontStyle(statusLanguage));
            SetFontAdvanced(font, new NewFontAdvancedSettingsDto());
            SetFontAdvancedHorizontalScaling(GetFontAdvanced(font), 100);
            SetFontAlignment(font, FontAlignmentDto.Center);
            SetFontColor(font, "#FF000000");
            SetFontName(font, "Alibaba PuHuiTi");
            SetFontSize(font, 16d);
            SetFontType(font, FontTypeDto.Regular);
            SetFontVersion(font, 1);
            SetTagStatusVersion(statusLanguage, 1);
            tagStatus.Items.Add(statusLanguage);

            // The second language entry, id 2, repeats every step of the first except for the font
            // type. Both entries receive the same statusText.
            statusLanguage = new TagStatusLanguageDto();
            SetTagStatusHorizontalAlignment(statusLanguage, HorizontalAlignmentDto.Center);
            SetTagStatusLanguageId(statusLanguage, 2);
            SetTagStatusMargin(statusLanguage, new ThicknessDto());
            JUuvuLUS2Ogff0ZdVdeg(statusLanguage, statusText);
            SetTagStatusVerticalAlignment(statusLanguage, VerticalAlignmentDto.Center);
            SetTagStatusFontStyle(statusLanguage, new NewFontWithFontStyleDto());
            SetFontStyleFont(GetTagStatusFontStyle(statusLanguage), new NewFontDto());
            font = GetFontStyleFont(GetTagStatusFontStyle(statusLanguage));
            SetFontAdvanced(font, new NewFontAdvancedSettingsDto());
            SetFontAdvancedHorizontalScaling(GetFontAdvanced(font), 100);
            SetFontAlignment(font, FontAlignmentDto.Center);
            SetFontColor(font, "#FF000000");
            SetFontName(font, "Alibaba PuHuiTi");
            SetFontSize(font, 16d);
            // Italic here is the only value that differs from the first entry's font.
            SetFontType(font, FontTypeDto.Italic);
            SetFontVersion(font, 1);
            SetTagStatusVersion(statusLanguage, 1);
            tagStatus.Items.Add(statusLanguage);

            // The status is added only after both entries are in it, so Statuses has one element
            // holding two items.
            tag.Statuses.Add(tagStatus);
            SetTagUsingType(tag, TextUsingTypeDto.Text);
            SetTagVerticalAlignment(tag, VerticalAlignmentDto.Center);

            // The switch is turned on, and exactly one action is added to its action list. Which
            // action depends on whether recipeId is Guid.Empty.
            SetSwitchSettings(switchInfo, new SwitchSettingsDto());
            var switchSettings = (SwitchSettingsDto)GetSwitchSettings(switchInfo);
            SetUseSwitch(switchSettings, true);
            switchSettings.ActionList = new List<SwitchActionBaseDto>();

            // A non-empty recipeId gives a recipe transfer action that runs on press, with the
            // normal action type and the custom function.
            if (AreGuidsNotEqual(recipeId, Guid.Empty)) {
                var recipeAction = new RecipeTransferSwitchActionDto();
                // If the caller asks for the recipe address and the recipe control's normal show
                // data config has display format 1, the action targets recipeAddress with an empty
                // recipe id. Otherwise it targets recipeId with a new, empty AddressDto. For
                // example, useRecipeAddress true with format 0 still takes the recipeId branch.
                if (useRecipeAddress && GetShowModelDisplayFormat(GetRecipeNormalShowDataConfig(GetRecipeNormalSetting(recipeControl))) == 1) {
                    SetRecipeTransferActionRecipeId(recipeAction, Guid.Empty);
                    SetRecipeTransferActionAddress(recipeAction, recipeAddress);
                } else {
                    SetRecipeTransferActionRecipeId(recipeAction, recipeId);
                    SetRecipeTransferActionAddress(recipeAction, new AddressDto());
                }
                SetRecipeTransferActionExecutionCondition(recipeAction, SwitchExecutionConditionTypeDto.Press);
                SetRecipeTransferActionExecutionCondition(recipeAction, SwitchExecutionConditionTypeDto.Press);
                SetRecipeTransferActionAction(recipeAction, SwitchActionTypeDto.Normal);
                SetRecipeTransferActionFunction(recipeAction, SwitchFunctionTypeDto.Custom);
                // The caller's formulaTransferType selects the transfer kind. Notification is
                // switched off, but address is still stored as the notify address, even when it is
                // null.
                SetRecipeTransferActionFormulaTransfer(recipeAction, formulaTransferType);
                SetRecipeTransferActionIsNotifyAddress(recipeAction, false);
                SetRecipeTransferActionNotifyAddress(recipeAction, address);
                switchSettings.ActionList.Add(recipeAction);
            } else {
                // An empty recipeId gives a bit action that runs on press: normal action type,
                // custom function, toggle behaviour and pulse width 2.
                var bitAction = new BitSwitchActionDto();
                SetBitActionExecutionCondition(bitAction, SwitchExecutionConditionTypeDto.Press);
                SetBitActionAction(bitAction, SwitchActionTypeDto.Normal);
                SetBitActionFunction(bitAction, SwitchFunctionTypeDto.Custom);
                SetBitActionFuncType(bitAction, SwitchBitFuncTypeDto.Toggle);
                SetBitActionPulseWidth(bitAction, 2);
                // A null address falls back to defaultBitAddress, passed through
                // ConvertToNewAddress. A non-null address is used as given.
                if (address == null) {
                    SetBitActionAddress(bitAction, ConvertToNewAddress(defaultBitAddress));
                } else {
                    SetBitActionAddress(bitAction, address);
                }
                // The register trigger has condition None and rising-edge mode. Its bit and word
                // trigger addresses come from ConvertToNewAddress over GetBitAddressInfo() and
                // GetWordAddressInfo(), and its logic condition list is empty.
                SetBitActionRegisterTriggerSettings(bitAction, new SwitchTriggerConditionInfoDto());
                var trigger = GetBitActionRegisterTriggerSettings(bitAction);
                SetSwitchTriggerConditionTriggerCondition(trigger, TriggerConditionDto.None);
                SetSwitchTriggerConditionTriggerMode(trigger, TriggerModeDto.RisingEdge);
                SetSwitchTriggerConditionTriggerBitAddress(trigger, ConvertToNewAddress(GetBitAddressInfo()));
                SetSwitchTriggerConditionTriggerWordAddress(trigger, ConvertToNewAddress(GetWordAddressInfo()));
                SetSwitchTriggerConditionLogicConditions(trigger, new LogicControlConditionDto());
                ((LogicControlConditionDto)GetSwitchTriggerConditionLogicConditions(trigger)).LogicConditionItems = new List<LogicConditionItemDto>();
                switchSettings.ActionList.Add(bitAction);
            }

            // The finished DTO goes to LoadSwitchModel, and that result, cast to SwitchModel, is
            // what the caller receives.
            return (SwitchModel)LoadSwitchModel(switchInfo);
        }
    }
}
