/*
 * Builds a fully populated switch-and-indicator part description and turns it into a SwitchModel.
 * ProcessSwitchCommand creates a SwitchInfoDto and fills its control settings, position, two
 * graphic states, a word-driven indicator and a status tag through the shared Set/Get accessor
 * helpers of BindingAccessors. It then hands the finished DTO to LoadSwitchModel. Only the x and y
 * coordinates and the word address come from the caller, and every other value is a fixed
 * constant. Each nested object must be attached with a setter before its getter is used to fill
 * it, so the order of the steps matters.
 */
using System.Collections.Generic;
using FenviDor.Components;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.Animation;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.Tag;
using FenviDor.Components.Text;
using FenviDor.Font;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;

namespace ComponentAccessors
{
    internal static partial class BindingAccessors
    {
        /// <summary>
        /// NoInlining tells the JIT to keep this method as its own call frame rather than merging
        /// it into its callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static SwitchModel ProcessSwitchCommand(object source, object wordAddress, double x, double y, object options)
        {
            var part = new SwitchInfoDto();
            // The identifier comes from a CreateNewGuid call on each run, not from a shared
            // constant.
            SetUniqueId(part, CreateNewGuid());
            SetComment(part, "");
            SetGraphicsName(part, "关/指示灯");
            SetIconKey(part, "Icon.FenviDor.BitSetup");
            SetZIndex(part, 1);
            SetComponentId(part, 100000);

            // The control settings object is attached first because every following line reads it
            // back through GetControlSettingsProperty and writes into it.
            SetControlSettingsProperty(part, new ControlSettingsPropertyInfoDto());
            // The before and after actions each get a bit address and a word address from the
            // helpers. Both actions are set to SetOn below, with pulse widths of 0.2.
            SetAfterBitAddress(GetControlSettingsProperty(part), GetBitAddressInfo());
            SetAfterWordAddress(GetControlSettingsProperty(part), GetWordAddressInfo());
            SetBeforeBitAddress(GetControlSettingsProperty(part), GetBitAddressInfo());
            SetBeforeWordAddress(GetControlSettingsProperty(part), GetWordAddressInfo());
            SetIsAutoPopupPasswordWindow(GetControlSettingsProperty(part), true);
            SetIsEnabled(GetControlSettingsProperty(part), true);
            // The operation message is a text title with an empty content list and a fixed
            // background colour given as an ARGB hex string.
            SetOperationMsg(GetControlSettingsProperty(part), new TitleSettingInfoDto());
            ((TitleSettingInfoDto)GetOperationMessage2(GetControlSettingsProperty(part))).TitleSettingContentInfos = new List<TitleSettingContentInfoDto>();
            SetTitleType(GetOperationMessage2(GetControlSettingsProperty(part)), TitleSettingTypeDto.Text);
            SetBackgroundColor(GetOperationMessage2(GetControlSettingsProperty(part)), "#FFC0C8C0");
            SetTitleSettingVersion(GetOperationMessage2(GetControlSettingsProperty(part)), 1);
            // Visibility starts with an empty condition list, so no condition is configured here.
            SetVisibilityInfo(GetControlSettingsProperty(part), new GraphicsVisibilityInfoDto());
            ((GraphicsVisibilityInfoDto)GetVisibilityInfo(GetControlSettingsProperty(part))).ConditionCollection = new List<GraphicsVisibilityConditionInfoDto>();
            // The waiting time is passed as an unsigned literal (100u). The loop value of 1 and
            // property version 5 are fixed.
            SetWaitingTime2(GetControlSettingsProperty(part), 100u);
            SetLoopValue(GetControlSettingsProperty(part), 1);
            SetPropertyInfoVersion(GetControlSettingsProperty(part), 5);
            SetBitNotifyActionAfter(GetControlSettingsProperty(part), BitNotifyActionTypeDto.SetOn);
            SetBitNotifyActionBefore(GetControlSettingsProperty(part), BitNotifyActionTypeDto.SetOn);
            // These visibility-style flags are stored as the strings "Collapsed" and "Visible"
            // rather than as enum values.
            SetNormalDisplayVisibility(GetControlSettingsProperty(part), "Collapsed");
            SetPulseWidthAfter(GetControlSettingsProperty(part), 0.2);
            SetPulseWidthBefore(GetControlSettingsProperty(part), 0.2);
            SetPulseWidthBeforeNumber(GetControlSettingsProperty(part), "Collapsed");
            SetPulseWidthBeforeSwage(GetControlSettingsProperty(part), "Visible");
            SetPulseWidthBeforeSwage(GetControlSettingsProperty(part), "Visible");

            // The display settings hold the position. The part starts 20 wide and 50 high, those
            // sizes are also the minimums, and both maximums are positive infinity.
            SetSwitchDisplaySettings(part, new DisplaySettingsWithConditionInfoDto());
            SetDisplayPosition(GetSwitchDisplaySettings(part), new GraphicsPositionDto());
            SetPositionHeight(GetDisplayPosition(GetSwitchDisplaySettings(part)), 50d);
            SetPositionMinHeight(GetDisplayPosition(GetSwitchDisplaySettings(part)), 50d);
            SetPositionMaxHeight(GetDisplayPosition(GetSwitchDisplaySettings(part)), double.PositiveInfinity);
            SetPositionMaxWidth(GetDisplayPosition(GetSwitchDisplaySettings(part)), double.PositiveInfinity);
            SetPositionMinWidth(GetDisplayPosition(GetSwitchDisplaySettings(part)), 20d);
            SetPositionWidth(GetDisplayPosition(GetSwitchDisplaySettings(part)), 20d);
            // Only these coordinates come from the caller. For example, x = 120 and y = 40 give
            // position (120, 40) with the fixed 20 by 50 size.
            SetPositionX(GetDisplayPosition(GetSwitchDisplaySettings(part)), x);
            SetPositionY(GetDisplayPosition(GetSwitchDisplaySettings(part)), y);
            SetDisplayVersion(GetSwitchDisplaySettings(part), 4);
            // The position-less display settings must be attached before ConditionControl is set
            // on them through GetDisplaySettings3.
            SetDisplaySettings(GetSwitchDisplaySettings(part), new DisplaySettingsWithoutPositionDto());
            SetConditionControl(GetDisplaySettings3(GetSwitchDisplaySettings(part)), new ConditionControlDto());

            // The state list is created before any state is built, so the two Add calls below have
            // a collection to join. States are added in order: first the textured one, then the
            // solid one with GraphIndex 1.
            SetGraphProperty(part, new GraphPropertyInfoDto());
            ((GraphPropertyInfoDto)GetGraphProperty(part)).GraphStateInfos = new List<GraphStateInfoDto>();

            // The first state has a grey border, a texture fill type, a horizontal gradient type
            // and a black shadow offset 4 by 4, with the offsets given as strings.
            var partStatus = new GraphStateInfoDto();
            SetGraphBorderColor(partStatus, "#FF808080");
            SetGraphFill(partStatus, new GraphicsFillDto());
            SetFillBackgroundColor(GetGraphFill(partStatus), "#FFC0C0C0");
            SetGraphicsFillFillType(GetGraphFill(partStatus), BackgroundFillTypeDto.Texture);
            SetGraphicsFillForegroundFillColor(GetGraphFill(partStatus), "#FFFFFFFF");
            SetGraphicsFillGradientType(GetGraphFill(partStatus), GradientTypeDto.Horizontal);
            // This pack URI points at a texture resource inside the FenviDor.Models assembly. The
            // same texture is set on both states.
            SetFillTextureUri(GetGraphFill(partStatus), "pack://application:,,,/FenviDor.Models;component/Images/Textures/texture00200.png");
            SetGraphShadowColor(partStatus, "Black");
            SetGraphShadowOffsetX(partStatus, "4");
            SetGraphShadowOffsetY(partStatus, "4");
            ((GraphPropertyInfoDto)GetGraphProperty(part)).GraphStateInfos.Add(partStatus);

            // The variable is reused for a second, separate object. The first state was already
            // added to the list, so reassigning the variable does not change it.
            partStatus = new GraphStateInfoDto();
            // The second state has a fully transparent border (alpha 00), a black background, a
            // white foreground and a vertical gradient orientation. UseFill is switched on and
            // GraphIndex is set to 1.
            SetGraphBorderColor(partStatus, "#00000000");
            SetGraphFill(partStatus, new GraphicsFillDto());
            SetFillBackgroundColor(GetGraphFill(partStatus), "Black");
            SetGraphicsFillForegroundFillColor(GetGraphFill(partStatus), "White");
            ((GraphicsFillDto)GetGraphFill(partStatus)).GradientOrientation = GradientOrientationTypeDto.Vertical;
            SetFillTextureUri(GetGraphFill(partStatus), "pack://application:,,,/FenviDor.Models;component/Images/Textures/texture00200.png");
            SetFillUseFill(GetGraphFill(partStatus), true);
            SetGraphIndex(partStatus, 1);
            SetGraphShadowColor(partStatus, "Black");
            SetGraphShadowOffsetX(partStatus, "4");
            SetGraphShadowOffsetY(partStatus, "4");
            ((GraphPropertyInfoDto)GetGraphProperty(part)).GraphStateInfos.Add(partStatus);

            // The graph id is parsed from the same constant on every call, so every switch built
            // here carries the same graph id, with graph version 2.
            SetGraphId(GetGraphProperty(part), ParseGuid("cb9a998e-dcc1-4105-ae79-25bc57b98a3e"));
            SetGraphVersion(GetGraphProperty(part), 2);
            // IsIndicator is set to true, and the switch version is set to 7.
            SetIsIndicator(part, true);
            SetSwitchVersion(part, 7);

            // The dynamic graph is typed as a switch component and gets a bit address from
            // GetBitAddressInfo as its control address.
            SetSwitchDynamicGraphInfo(part, new DynamicGraphInfoDto());
            SetDynamicGraphComponentType(GetSwitchDynamicGraphInfo(part), ComponentTypeDto.Switch);
            SetDynamicGraphControlAddress(GetSwitchDynamicGraphInfo(part), GetBitAddressInfo());

            // The indicator chain is built from the outside in: indicator, usage, a Word-type
            // register control, register word, then the word address and invalid-input settings.
            // Each level must exist before the next line reaches through it via
            // PjmtIBUmotXpj5FpALg1 and the getters.
            SetSwitchIndicator(part, new IndicatorDto());
            SetIndicatorUsage(GetIndicator(part), new IndicatorUsageDto());
            SetRegisterControl(PjmtIBUmotXpj5FpALg1(GetIndicator(part)), new IndicatorRegisterControlDto());
            SetControlType(GetRegisterControl(PjmtIBUmotXpj5FpALg1(GetIndicator(part))), RegisterControlTypeDto.Word);
            SetRegisterWord(GetRegisterControl(PjmtIBUmotXpj5FpALg1(GetIndicator(part))), new IndicatorWordDto());
            // The caller's word address passes through ConvertToNewAddress and becomes the
            // register word's address.
            SetWordAddress(GetRegisterWord(GetRegisterControl(PjmtIBUmotXpj5FpALg1(GetIndicator(part)))), ConvertToNewAddress(wordAddress));
            SetInvalidInput(GetRegisterWord(GetRegisterControl(PjmtIBUmotXpj5FpALg1(GetIndicator(part)))), new InvalidInputDto());
            ((IndicatorWordDto)GetRegisterWord(GetRegisterControl(PjmtIBUmotXpj5FpALg1(GetIndicator(part))))).Statuses = new List<WordStatusDto>();

            // Builds nine word statuses for the values 0 to 8. Each status compares with Equal
            // against a constant equal to its loop index, so index 3 yields a status whose
            // VariableA constant is 3. Only VariableA is given a value, although both comparators
            // are set.
            for (var partIndicator1StatusIndex = 0; partIndicator1StatusIndex < 9; partIndicator1StatusIndex++)
            {
                var partIndicator1Status = new WordStatusDto();
                SetConditionType(partIndicator1Status, StateConditionTypeDto.Word);
                SetWordCondition(partIndicator1Status, new WordConditionDto());
                SetComparatorA2(GetWordCondition(partIndicator1Status), ComparatorTypeDto.Equal);
                SetComparatorB(GetWordCondition(partIndicator1Status), ComparatorTypeDto.Equal);
                SetVariableA(GetWordCondition(partIndicator1Status), new VariableDto());
                SetVariableConstant(GetVariableA(GetWordCondition(partIndicator1Status)), partIndicator1StatusIndex);
                ((IndicatorWordDto)GetRegisterWord(GetRegisterControl(PjmtIBUmotXpj5FpALg1(GetIndicator(part))))).Statuses.Add(partIndicator1Status);
            }

            // Ten status-prompt texts, in order, which the tag loop below reads by index 0 to 9.
            // Each text begins with the same prefix.
            var partStatusStateInfoList = new List<string>();
            partStatusStateInfoList.Add("状态提示：无");
            partStatusStateInfoList.Add("状态提示：成功执行命令");
            partStatusStateInfoList.Add("状态提示：选择的记录不存在");
            partStatusStateInfoList.Add("状态提示：未知的命令");
            // The embedded \n puts a line break inside this text.
            partStatusStateInfoList.Add("状态提示：记录达到\n上限，无法再加入新记录");
            partStatusStateInfoList.Add("状态提示：其他命令正在执行");
            partStatusStateInfoList.Add("状态提示：下载失败");
            partStatusStateInfoList.Add("状态提示：上传失败");
            partStatusStateInfoList.Add("状态提示：未成功执行命令");
            partStatusStateInfoList.Add("状态提示：未保存");

            // UseIndicator is switched on only after the indicator's word statuses are in place.
            SetUseIndicator(GetIndicator(part), true);

            // The tag as a whole is left-aligned, vertically centred, overflow-checked, language
            // independent and given a default margin. Its status list is created before the loop
            // adds to it.
            SetSwitchTag(part, new TagDto());
            SetTagAnimation(GetSwitchTag(part), new AnimationDto());
            SetTagHorizontalAlignment(GetSwitchTag(part), HorizontalAlignmentDto.Left);
            SetTagVerticalAlignment(GetSwitchTag(part), VerticalAlignmentDto.Center);
            SetTagIsDecisionOverflow(GetSwitchTag(part), true);
            SetTagIsLanguageIndependent(GetSwitchTag(part), true);
            SetTagMargin(GetSwitchTag(part), new ThicknessDto());
            ((TagDto)GetSwitchTag(part)).Statuses = new List<TagStatusDto>();

            // One tag status is built per prompt text, with ids 0 to 9. The bound of 10 matches
            // the list size, so partStatusStateInfoList[9] is the last text read.
            for (var partStatusStateInfoListIndex = 0; partStatusStateInfoListIndex < 10; partStatusStateInfoListIndex++)
            {
                var partTag1Status = new TagStatusDto();
                partTag1Status.Items = new List<TagStatusLanguageDto>();
                SetTagId(partTag1Status, partStatusStateInfoListIndex);
                var stateInfoText = partStatusStateInfoList[partStatusStateInfoListIndex];
                // Language ids run 1 and 2 (starting at 1 and stopping before 3), so each tag
                // status carries two entries with the same text. For example, tag 4 gets the fifth
                // text once for language 1 and once for language 2.
                for (var partTag1StatusLanguageIndex = 1; partTag1StatusLanguageIndex < 3; partTag1StatusLanguageIndex++)
                {
                    var partTag1StatusLanguage = new TagStatusLanguageDto();
                    SetTagStatusHorizontalAlignment(partTag1StatusLanguage, HorizontalAlignmentDto.Center);
                    SetTagStatusLanguageId(partTag1StatusLanguage, partTag1StatusLanguageIndex);
                    SetTagStatusMargin(partTag1StatusLanguage, new ThicknessDto());
                    // JUuvuLUS2Ogff0ZdVdeg receives the prompt text for this language entry.
                    JUuvuLUS2Ogff0ZdVdeg(partTag1StatusLanguage, stateInfoText);
                    SetTagStatusVerticalAlignment(partTag1StatusLanguage, VerticalAlignmentDto.Center);
                    // The font chain must be built in the order style, font, then advanced
                    // settings, because each getter reads the object set on the line before. The
                    // result is a black, centred, regular font of size 16 with a horizontal
                    // scaling of 100.
                    SetTagStatusFontStyle(partTag1StatusLanguage, new NewFontWithFontStyleDto());
                    SetFontStyleFont(GetTagStatusFontStyle(partTag1StatusLanguage), new NewFontDto());
                    SetFontAdvanced(GetFontStyleFont(GetTagStatusFontStyle(partTag1StatusLanguage)), new NewFontAdvancedSettingsDto());
                    SetFontAdvancedHorizontalScaling(GetFontAdvanced(GetFontStyleFont(GetTagStatusFontStyle(partTag1StatusLanguage))), 100);
                    SetFontAlignment(GetFontStyleFont(GetTagStatusFontStyle(partTag1StatusLanguage)), FontAlignmentDto.Center);
                    SetFontColor(GetFontStyleFont(GetTagStatusFontStyle(partTag1StatusLanguage)), "#FF000000");
                    SetFontName(GetFontStyleFont(GetTagStatusFontStyle(partTag1StatusLanguage)), "Alibaba PuHuiTi");
                    SetFontSize(GetFontStyleFont(GetTagStatusFontStyle(partTag1StatusLanguage)), 16d);
                    SetFontType(GetFontStyleFont(GetTagStatusFontStyle(partTag1StatusLanguage)), FontTypeDto.Regular);
                    SetFontVersion(GetFontStyleFont(GetTagStatusFontStyle(partTag1StatusLanguage)), 1);
                    SetTagStatusVersion(partTag1StatusLanguage, 1);
                    partTag1Status.Items.Add(partTag1StatusLanguage);
                }
                ((TagDto)GetSwitchTag(part)).Statuses.Add(partTag1Status);
            }

            // The tag using type is set to Status after the statuses are filled, and vertical
            // alignment is set to Center again here.
            SetTagUsingType(GetSwitchTag(part), TextUsingTypeDto.Status);
            SetTagVerticalAlignment(GetSwitchTag(part), VerticalAlignmentDto.Center);
            // Switch settings are attached empty, then LoadSwitchModel builds the model from the
            // finished DTO. The explicit cast throws InvalidCastException if the returned object
            // is not a SwitchModel.
            SetSwitchSettings(part, new SwitchSettingsDto());
            return (SwitchModel)LoadSwitchModel(part);
        }
    }
}
