/*
 * Builds one switch part that works as a read-only indicator at a given spot on the design
 * surface, and returns it as a loaded switch model. It fills a new SwitchInfoDto through the
 * partial class's static Set/Get helpers, one nested DTO at a time: control settings, position,
 * two graph states, dynamic graph, indicator, tag and switch settings. The indicator watches the
 * word register given by the address argument, using nine equality conditions for the values 0
 * through 8. The tag carries ten status texts, each stored as two language entries. The finished
 * DTO goes to LoadSwitchModel, and its result is cast to SwitchModel.
 */
namespace Accessors
{
    using System.Collections.Generic;

    static partial class ModelAccessors
    {
        /// <summary>
        /// NoInlining keeps this method as its own stack frame instead of letting the JIT merge it
        /// into callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchModel BuildSwitchModel(object context, object address, double positionX, double positionY, object options)
        {
            // Every nested DTO below is created and attached to its parent before its own fields
            // are set through the parent's getter, so the Set-then-Get order in each block
            // matters.
            FenviDor.Components.Parts.SwitchPart.SwitchInfoDto info = new FenviDor.Components.Parts.SwitchPart.SwitchInfoDto();
            // NewUniqueId is called once per build, so each switch made here gets its own id
            // instead of sharing one.
            SetUniqueId(info, NewUniqueId());
            SetComment(info, "");
            SetGraphicsName(info, "关/指示灯");
            SetIconKey(info, "Icon.FenviDor.BitSetup");
            SetZIndex(info, 1);
            // Everything from the graphics name down to the component id is a fixed value, the
            // same for every switch this method produces.
            SetComponentId(info, 100000);

            // The control settings group receives its addresses, operation message, visibility
            // rules and pulse options in the lines that follow.
            SetControlSettingsProperty(info, new FenviDor.Components.Parts.ControlSettingsPropertyInfoDto());
            // The before and after bit and word addresses each come from a separate
            // CreateBitAddress or CreateWordAddress call, rather than from one shared instance.
            SetAfterBitAddress(GetControlSettingsProperty(info), CreateBitAddress());
            SetAfterWordAddress(GetControlSettingsProperty(info), CreateWordAddress());
            SetBeforeBitAddress(GetControlSettingsProperty(info), CreateBitAddress());
            SetBeforeWordAddress(GetControlSettingsProperty(info), CreateWordAddress());
            // The password window pops up automatically and the control starts enabled; neither
            // depends on the caller's arguments.
            SetIsAutoPopupPasswordWindow(GetControlSettingsProperty(info), true);
            SetIsEnabled(GetControlSettingsProperty(info), true);
            // The operation message starts with an empty content list and is then set to the Label
            // title type with a fixed background color and title version 1.
            SetControlOperationMessage(GetControlSettingsProperty(info), new FenviDor.Models.HMI.TitleSettingInfoDto());
            ((FenviDor.Models.HMI.TitleSettingInfoDto)GetOperationMsg2(GetControlSettingsProperty(info))).TitleSettingContentInfos = new List<FenviDor.Models.HMI.TitleSettingContentInfoDto>();
            SetTitleSettingType(GetOperationMsg2(GetControlSettingsProperty(info)), FenviDor.Models.HMI.TitleSettingTypeDto.Label);
            SetTitleBackgroundColor(GetOperationMsg2(GetControlSettingsProperty(info)), "#FFC0C8C0");
            SetTitleSettingVersion(GetOperationMsg2(GetControlSettingsProperty(info)), 1);
            // The visibility info starts with an empty condition collection, so no visibility
            // condition is attached to the switch.
            SetVisibilityInfo(GetControlSettingsProperty(info), new FenviDor.Components.Graphicses.GraphicsVisibilityInfoDto());
            ((FenviDor.Components.Graphicses.GraphicsVisibilityInfoDto)GetPropertyVisibilityInfo(GetControlSettingsProperty(info))).ConditionCollection = new List<FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto>();
            // The 100u literal is unsigned because the waiting-time setter takes an unsigned
            // value; the loop value is 1 and the control property version is 5.
            SetControlWaitingTime(GetControlSettingsProperty(info), 100u);
            SetLoopValue(GetControlSettingsProperty(info), 1);
            SetControlPropertyVersion(GetControlSettingsProperty(info), 5);
            // Both the before and after bit notify actions are set to On.
            SetBitNotifyActionAfter(GetControlSettingsProperty(info), FenviDor.Components.Parts.BitNotifyActionTypeDto.On);
            SetBitNotifyActionBefore(GetControlSettingsProperty(info), FenviDor.Components.Parts.BitNotifyActionTypeDto.On);
            SetNormalDisplayVisibility(GetControlSettingsProperty(info), "Collapsed");
            // Both pulse widths are 0.2, and the visibility strings that follow are passed as
            // plain text values.
            SetPulseWidthAfter(GetControlSettingsProperty(info), 0.2);
            SetPulseWidthBefore(GetControlSettingsProperty(info), 0.2);
            SetPulseWidthBeforeNumber(GetControlSettingsProperty(info), "Collapsed");
            SetPulseWidthBeforeSwage(GetControlSettingsProperty(info), "Visible");
            SetPulseWidthBeforeSwage(GetControlSettingsProperty(info), "Visible");

            // The display settings hold the position block, version 4, and a position-free part
            // that has an empty condition control.
            SetSwitchDisplaySettings(info, new FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto());
            SetDisplaySettingsPosition(GetSwitchDisplaySettings(info), new FenviDor.GraphicsDesign.GraphicsPositionDto());
            // Height and minimum height are both 50 and width and minimum width are both 20, so
            // the part starts at its minimum size of 20 by 50. The infinite maxima let it grow
            // without limit.
            SetPositionHeight(GetDisplaySettingsPosition(GetSwitchDisplaySettings(info)), 50d);
            SetPositionMinHeight(GetDisplaySettingsPosition(GetSwitchDisplaySettings(info)), 50d);
            SetPositionMaxHeight(GetDisplaySettingsPosition(GetSwitchDisplaySettings(info)), double.PositiveInfinity);
            SetPositionMaxWidth(GetDisplaySettingsPosition(GetSwitchDisplaySettings(info)), double.PositiveInfinity);
            SetPositionMinWidth(GetDisplaySettingsPosition(GetSwitchDisplaySettings(info)), 20d);
            SetPositionWidth(GetDisplaySettingsPosition(GetSwitchDisplaySettings(info)), 20d);
            // Only the position takes the caller's coordinates; for example, arguments of 120 and
            // 40 put the part at X 120, Y 40.
            SetPositionX(GetDisplaySettingsPosition(GetSwitchDisplaySettings(info)), positionX);
            SetPositionY(GetDisplaySettingsPosition(GetSwitchDisplaySettings(info)), positionY);
            SetDisplaySettingsVersion(GetSwitchDisplaySettings(info), 4);
            SetDisplaySettingsWithoutPosition(GetSwitchDisplaySettings(info), new FenviDor.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionDto());
            SetDisplaySettingsConditionControl(GetDisplaySettingsWithoutPosition(GetSwitchDisplaySettings(info)), new FenviDor.Components.Common.Condition.ConditionControlDto());

            // The graph property gets an empty state list, and two graph states are then appended
            // in order.
            SetSwitchGraphProperty(info, new FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto());
            ((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)GetSwitchGraphProperty(info)).GraphStateInfos = new List<FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto>();

            // The first state has a gray border, a texture fill with a background-to-foreground
            // gradient, and a black shadow offset by 4 on both axes. It is given no explicit
            // index.
            FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto graphState = new FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto();
            SetGraphStateBorderColor(graphState, "#FF808080");
            SetGraphStateFill(graphState, new FenviDor.Components.Graphicses.GraphicsFillDto());
            SetFillBackgroundColor(GetGraphStateFill(graphState), "#FFC0C0C0");
            // The fill type is set to Texture, and the texture resource is given as a pack URI
            // inside the application assembly.
            SetGraphicsFillType(GetGraphStateFill(graphState), FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillTypeDto.Texture);
            SetGraphicsFillForegroundColor(GetGraphStateFill(graphState), "#FFFFFFFF");
            SetGraphicsFillGradientType(GetGraphStateFill(graphState), FenviDor.GraphicsDesigner.Presentation.Media.GradientTypeDto.BackgroundToForeground);
            SetFillTextureUri(GetGraphStateFill(graphState), "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png");
            SetGraphStateShadowColor(graphState, "Black");
            SetGraphStateShadowOffsetX(graphState, "4");
            SetGraphStateShadowOffsetY(graphState, "4");
            ((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)GetSwitchGraphProperty(info)).GraphStateInfos.Add(graphState);

            // The second state reuses the same texture URI and shadow settings but sets UseFill, a
            // vertical gradient orientation and index 1, and gives no fill type.
            graphState = new FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto();
            SetGraphStateBorderColor(graphState, "#00000000");
            SetGraphStateFill(graphState, new FenviDor.Components.Graphicses.GraphicsFillDto());
            SetFillBackgroundColor(GetGraphStateFill(graphState), "Black");
            SetGraphicsFillForegroundColor(GetGraphStateFill(graphState), "White");
            ((FenviDor.Components.Graphicses.GraphicsFillDto)GetGraphStateFill(graphState)).GradientOrientation = FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationTypeDto.Vertical;
            SetFillTextureUri(GetGraphStateFill(graphState), "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png");
            SetFillUseFill(GetGraphStateFill(graphState), true);
            SetGraphStateIndex(graphState, 1);
            SetGraphStateShadowColor(graphState, "Black");
            SetGraphStateShadowOffsetX(graphState, "4");
            SetGraphStateShadowOffsetY(graphState, "4");
            ((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)GetSwitchGraphProperty(info)).GraphStateInfos.Add(graphState);

            // The graph id is parsed from a fixed GUID literal, so every switch built here points
            // at the same graph, at graph version 2.
            SetGraphId(GetSwitchGraphProperty(info), ParseGuid("cb9a998e-dcc1-4105-ae79-25bc57b98a3e"));
            SetGraphVersion(GetSwitchGraphProperty(info), 2);
            // IsIndicator is set to true and the switch version to 7.
            SetIsIndicator(info, true);
            SetSwitchVersion(info, 7);

            // The dynamic graph is typed as a Switch component and gets its own fresh bit address
            // from CreateBitAddress.
            SetSwitchDynamicGraphInfo(info, new FenviDor.Components.Graphicses.DynamicGraphInfoDto());
            SetDynamicGraphComponentType(GetSwitchDynamicGraphInfo(info), FenviDor.Components.ComponentTypeDto.Switch);
            SetDynamicGraphControlAddress(GetSwitchDynamicGraphInfo(info), CreateBitAddress());

            // The indicator chain runs from indicator to usage to register control to word, and
            // each level is attached before the next is reached through the getters.
            SetSwitchIndicator(info, new FenviDor.Components.Parts.Indicator.IndicatorDto());
            SetIndicatorUsage(GetIndicator(info), new FenviDor.Components.Parts.Indicator.IndicatorUsageDto());
            SetRegisterControl(GetIndicatorUsage(GetIndicator(info)), new FenviDor.Components.Parts.Indicator.IndicatorRegisterControlDto());
            // WordRegister makes the indicator read a word value, not a single bit; the word
            // address is the only place the caller's address argument is used.
            SetControlType(GetRegisterControl(GetIndicatorUsage(GetIndicator(info))), FenviDor.Components.Parts.SwitchPart.RegisterControlTypeDto.WordRegister);
            SetIndicatorWord(GetRegisterControl(GetIndicatorUsage(GetIndicator(info))), new FenviDor.Components.Parts.Indicator.IndicatorWordDto());
            // ConvertAddressInfoToNew turns the caller's address into the form the word DTO
            // stores.
            SetWordAddress(GetIndicatorWord(GetRegisterControl(GetIndicatorUsage(GetIndicator(info)))), ConvertAddressInfoToNew(address));
            // The invalid-input settings are left at a new, default DTO.
            SetInvalidInput(GetIndicatorWord(GetRegisterControl(GetIndicatorUsage(GetIndicator(info)))), new FenviDor.Components.Common.InvalidInputDto());
            ((FenviDor.Components.Parts.Indicator.IndicatorWordDto)GetIndicatorWord(GetRegisterControl(GetIndicatorUsage(GetIndicator(info))))).Statuses = new List<FenviDor.Components.Parts.Indicator.WordStatusDto>();

            // This appends exactly nine word statuses, one for each value from 0 to 8, in
            // ascending order.
            for (int wordIndex = 0; wordIndex < 9; wordIndex++)
            {
                FenviDor.Components.Parts.Indicator.WordStatusDto wordStatus = new FenviDor.Components.Parts.Indicator.WordStatusDto();
                // Each status is a Range condition with both comparators set to Equal. Variable A
                // holds the loop index as a constant, so the status at wordIndex 3 compares
                // against 3.
                SetWordStatusConditionType(wordStatus, FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto.Range);
                SetWordCondition(wordStatus, new FenviDor.Components.Common.WordConditionDto());
                SetComparatorA2(GetWordCondition(wordStatus), FenviDor.Models.HMI.ComparatorTypeDto.Equal);
                SetComparatorB2(GetWordCondition(wordStatus), FenviDor.Models.HMI.ComparatorTypeDto.Equal);
                SetVariableA(GetWordCondition(wordStatus), new FenviDor.Components.Common.VariableDto());
                SetVariableConstant(GetVariableA(GetWordCondition(wordStatus)), wordIndex);
                ((FenviDor.Components.Parts.Indicator.IndicatorWordDto)GetIndicatorWord(GetRegisterControl(GetIndicatorUsage(GetIndicator(info))))).Statuses.Add(wordStatus);
            }

            // The ten status texts are the tag captions, read by position in the tag loop below.
            // The text at index 0 is shown for status id 0, and so on.
            List<string> statusTexts = new List<string>();
            statusTexts.Add("状态提示：无");
            statusTexts.Add("状态提示：成功执行命令");
            statusTexts.Add("状态提示：选择的记录不存在");
            statusTexts.Add("状态提示：未知的命令");
            // This caption contains an embedded newline, so its text is shown on two lines.
            statusTexts.Add("状态提示：记录达到\n上限，无法再加入新记录");
            statusTexts.Add("状态提示：其他命令正在执行");
            statusTexts.Add("状态提示：下载失败");
            statusTexts.Add("状态提示：上传失败");
            statusTexts.Add("状态提示：未成功执行命令");
            statusTexts.Add("状态提示：未保存");

            // The indicator is switched on only after its word statuses have been filled in.
            SetUseIndicator(GetIndicator(info), true);

            // The tag is left-aligned and vertically centered, with overflow decision, language
            // independence and a default margin, and starts with an empty status list.
            SetSwitchTag(info, new FenviDor.Components.Parts.Tag.TagDto());
            SetTagAnimation(GetSwitchTag(info), new FenviDor.Components.Parts.Animation.AnimationDto());
            SetTagHorizontalAlignment(GetSwitchTag(info), FenviDor.Components.Text.HorizontalAlignmentDto.Left);
            SetTagVerticalAlignment(GetSwitchTag(info), FenviDor.Components.Text.VerticalAlignmentDto.Center);
            SetTagDecisionOverflow(GetSwitchTag(info), true);
            SetTagLanguageIndependent(GetSwitchTag(info), true);
            SetTagMargin(GetSwitchTag(info), new FenviDor.Components.Text.ThicknessDto());
            ((FenviDor.Components.Parts.Tag.TagDto)GetSwitchTag(info)).Statuses = new List<FenviDor.Components.Parts.Tag.TagStatusDto>();

            // Ten tag statuses are built, with ids 0 through 9. statusTexts must hold at least ten
            // entries, or the indexer at the next step throws ArgumentOutOfRangeException.
            for (int statusIndex = 0; statusIndex < 10; statusIndex++)
            {
                FenviDor.Components.Parts.Tag.TagStatusDto tagStatus = new FenviDor.Components.Parts.Tag.TagStatusDto();
                tagStatus.Items = new List<FenviDor.Components.Parts.Tag.TagStatusLanguageDto>();
                SetTagStatusId(tagStatus, statusIndex);
                // The caption is picked by status id, so status 4 gets the fifth text in the list.
                string text = statusTexts[statusIndex];

                // The inner loop runs for language ids 1 and 2 only, so each status gets two
                // language items with the same text, twenty items in all.
                for (int languageId = 1; languageId < 3; languageId++)
                {
                    FenviDor.Components.Parts.Tag.TagStatusLanguageDto languageItem = new FenviDor.Components.Parts.Tag.TagStatusLanguageDto();
                    SetTagStatusHorizontalAlignment(languageItem, FenviDor.Components.Text.HorizontalAlignmentDto.Center);
                    SetTagStatusLanguageId(languageItem, languageId);
                    SetTagStatusMargin(languageItem, new FenviDor.Components.Text.ThicknessDto());
                    // Every language item is centered both ways and uses the same caption.
                    SetTagStatusText(languageItem, text);
                    SetTagStatusVerticalAlignment(languageItem, FenviDor.Components.Text.VerticalAlignmentDto.Center);
                    // Each item gets its own new font chain: black vector font, size 16, centered,
                    // 100 percent horizontal scaling, font version 1.
                    SetTagStatusFontStyle(languageItem, new FenviDor.Font.NewFontWithFontStyleDto());
                    SetFontStyleFont(GetTagStatusFontStyle(languageItem), new FenviDor.Font.NewFontDto());
                    SetFontAdvanced(GetFontStyleFont(GetTagStatusFontStyle(languageItem)), new FenviDor.Font.NewFontAdvancedSettingsDto());
                    SetFontHorizontalScaling(GetFontAdvanced(GetFontStyleFont(GetTagStatusFontStyle(languageItem))), 100);
                    SetFontAlignment(GetFontStyleFont(GetTagStatusFontStyle(languageItem)), FenviDor.Models.HMI.FontAlignmentDto.Center);
                    SetFontColor(GetFontStyleFont(GetTagStatusFontStyle(languageItem)), "#FF000000");
                    SetFontName(GetFontStyleFont(GetTagStatusFontStyle(languageItem)), "Alibaba PuHuiTi");
                    SetFontSize(GetFontStyleFont(GetTagStatusFontStyle(languageItem)), 16d);
                    SetFontType(GetFontStyleFont(GetTagStatusFontStyle(languageItem)), FenviDor.Models.HMI.FontTypeDto.Vector);
                    SetFontVersion(GetFontStyleFont(GetTagStatusFontStyle(languageItem)), 1);
                    SetTagStatusVersion(languageItem, 1);
                    tagStatus.Items.Add(languageItem);
                }

                ((FenviDor.Components.Parts.Tag.TagDto)GetSwitchTag(info)).Statuses.Add(tagStatus);
            }

            // The using type is set to Tag and the vertical alignment to Center after the tag
            // statuses are filled.
            SetTagUsingType(GetSwitchTag(info), FenviDor.Components.Text.TextUsingTypeDto.Tag);
            SetTagVerticalAlignment(GetSwitchTag(info), FenviDor.Components.Text.VerticalAlignmentDto.Center);
            // The switch settings are left as a new, default SwitchSettingsDto.
            SetSwitchInfoSwitchSettings(info, new FenviDor.Components.Parts.SwitchNew.SwitchSettingsDto());

            // LoadSwitchModel turns the finished DTO into a model. The cast throws
            // InvalidCastException if the result is not a SwitchModel.
            return (FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchModel)LoadSwitchModel(info);
        }
    }
}
