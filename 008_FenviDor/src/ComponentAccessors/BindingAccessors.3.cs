/*
 * Builds a default numeric/character display element for the graphics designer. It fills a fresh
 * NumericCharInfoDto field by field through the class's get/set helpers, then turns the finished
 * DTO into a NumericCharModel. Control runs in one straight pass with no branches: identity,
 * position and display condition, two graphic states, character settings, font, keyboard, address,
 * numeric limit, control settings, and finally the load call. Each nested DTO is attached to its
 * parent before the matching getter is called to fill it in, so that order must be kept when steps
 * are moved. The arguments that reach the result are tblGuid, which becomes the read address, and
 * actualWidth and actualHeight, which become the X and Y position.
 */
using System.Collections.Generic;
using FenviDor.Components;
using FenviDor.Components.Common;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Common.Encoding;
using FenviDor.Components.Common.KeyBoardSetting;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Components.Common.NumericLimit;
using FenviDor.Components.Common.Sound;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.CommunicationSetting;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Font;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Models.HMI;
using NumericCharModel = FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel;

namespace ComponentAccessors
{
    internal static partial class BindingAccessors
    {
        /// <summary>
        /// 提供数值字符使用的方法
        /// </summary>
        private static NumericCharModel CreateDefaultNumericChar(object source, object tblGuid, double actualWidth, double actualHeight, object context)
        {
            // Root DTO that every following setter writes into; it is only converted to a model at
            // the end.
            var data = new NumericCharInfoDto();

            // A new GUID is generated on every call, so two elements created by this method never
            // share a unique id.
            SetUniqueId(data, CreateNewGuid());
            SetNumericCharGraphicsProperty(data, new GraphPropertyInfoDto());
            SetGraphicsName(data, "数值/字符");
            SetZIndex(data, 1);
            SetComment(data, "");
            SetComponentId(data, 1);
            SetNumericCharDisplaySettings(data, new DisplaySettingsWithConditionInfoDto());
            // The position object is attached here and read back on the next line, so the size and
            // coordinate setters below act on the object held by the display settings.
            SetDisplayPosition(GetNumericCharDisplaySettings(data), new GraphicsPositionDto());
            var position = GetDisplayPosition(GetNumericCharDisplaySettings(data));
            // Width and height both start at their 50 minimum, while the maxima are positive
            // infinity, so the element can be enlarged without an upper bound but never shrunk
            // below 50 by 50.
            SetPositionHeight(position, 50D);
            SetPositionMinHeight(position, 50D);
            SetPositionMaxHeight(position, double.PositiveInfinity);
            SetPositionMaxWidth(position, double.PositiveInfinity);
            SetPositionMinWidth(position, 50D);
            SetPositionWidth(position, 50D);
            // The incoming width and height are used as coordinates, not as a size. For example,
            // actualWidth 120 and actualHeight 80 place the element at X 120, Y 80, and with its
            // 50-unit width it spans 120 to 170 horizontally.
            SetPositionX(position, actualWidth);
            SetPositionY(position, actualHeight);
            SetDisplayVersion(GetNumericCharDisplaySettings(data), 4);
            // The inner display settings must exist before the next step, which reads them back to
            // attach a fresh condition control.
            SetDisplaySettings(GetNumericCharDisplaySettings(data), new DisplaySettingsWithoutPositionDto());
            //显示条件，默认显示
            SetConditionControl(GetDisplaySettings3(GetNumericCharDisplaySettings(data)), new ConditionControlDto());
            // A new graphics property object is assigned here, and the state list on the next line
            // is created on this object. The cast is needed because the getter's return type is
            // not GraphPropertyInfoDto.
            SetNumericCharGraphicsProperty(data, new GraphPropertyInfoDto());
            ((GraphPropertyInfoDto)GetNumericCharGraphicsProperty(data)).GraphStateInfos = new List<GraphStateInfoDto>();

            // First graphic state: a texture fill built from a pack resource URI, ARGB hex colour
            // strings, and a black shadow whose offsets are stored as strings.
            GraphStateInfoDto graphStateInfoDto = new GraphStateInfoDto();
            SetGraphBorderColor(graphStateInfoDto, "#FF808080");
            SetGraphFill(graphStateInfoDto, new GraphicsFillDto());
            var fill = GetGraphFill(graphStateInfoDto);
            SetFillBackgroundColor(fill, "#FFC0C0C0");
            SetGraphicsFillFillType(fill, BackgroundFillTypeDto.Texture);
            SetGraphicsFillForegroundFillColor(fill, "#FFFFFFFF");
            SetGraphicsFillGradientType(fill, GradientTypeDto.Linear);
            SetFillTextureUri(fill, "pack://application:,,,/FenviDor.Models;component/Images/Textures/texture00200.png");
            SetFillUseFill(fill, true);
            SetGraphShadowColor(graphStateInfoDto, "Black");
            SetGraphShadowOffsetX(graphStateInfoDto, "4");
            SetGraphShadowOffsetY(graphStateInfoDto, "4");
            ((GraphPropertyInfoDto)GetNumericCharGraphicsProperty(data)).GraphStateInfos.Add(graphStateInfoDto);


            // The second state repeats the first with new DTO instances, so the two states share
            // no fill object. Their position in the list follows the order of the Add calls.
            graphStateInfoDto = new GraphStateInfoDto();
            SetGraphBorderColor(graphStateInfoDto, "#FF808080");
            SetGraphFill(graphStateInfoDto, new GraphicsFillDto());
            fill = GetGraphFill(graphStateInfoDto);
            SetFillBackgroundColor(fill, "#FFC0C0C0");
            SetGraphicsFillFillType(fill, BackgroundFillTypeDto.Texture);
            SetGraphicsFillForegroundFillColor(fill, "#FFFFFFFF");
            SetGraphicsFillGradientType(fill, GradientTypeDto.Linear);
            SetFillTextureUri(fill, "pack://application:,,,/FenviDor.Models;component/Images/Textures/texture00200.png");
            SetFillUseFill(fill, true);
            SetGraphShadowColor(graphStateInfoDto, "Black");
            SetGraphShadowOffsetX(graphStateInfoDto, "4");
            SetGraphShadowOffsetY(graphStateInfoDto, "4");
            ((GraphPropertyInfoDto)GetNumericCharGraphicsProperty(data)).GraphStateInfos.Add(graphStateInfoDto);
            // The graph id is parsed from a fixed string, so every element built here points to
            // the same graph.
            SetGraphId(GetNumericCharGraphicsProperty(data), ParseGuid("cb9a998e-dcc1-4105-ae79-25bc57b98a3e"));
            SetGraphUseGraph(GetNumericCharGraphicsProperty(data), true);
            SetGraphVersion(GetNumericCharGraphicsProperty(data), 2);

            // Special effects and communication settings are left at their constructor defaults.
            // Only the communication condition control is created explicitly.
            SetNumericCharSpecialEffectsProperty(data, new NumericCharSpecialEffectsPropertyInfoDto());
            SetNumericCharVersion(data, 6);
            SetNumericCharCommunicationSettingNew(data, new CommunicationSettingDto());
            SetCommunicationSettingConditionControl(GetNumericCharCommunicationSettingNew(data), new ConditionControlDto());

            // Character settings start at one character, with one visible row out of one total
            // row. Scroll bar (width 20) and sliding screen are both enabled.
            SetNumericCharCharSettingData(data, new NumericCharCharSettingDto());
            var charSetting = GetNumericCharCharSettingData(data);
            SetCharSettingBrowseMode(charSetting, new BrowseModeDto());
            var browseMode = GetCharSettingBrowseMode(charSetting);
            SetBrowseModeScrollBarWidth(browseMode, 20);
            SetBrowseModeUseScrollBar(browseMode, true);
            SetBrowseModeUseSlidingScreen(browseMode, true);
            SetBrowseModeVersion(browseMode, 1);
            SetCharSettingCharCount(charSetting, 1);
            SetCharSettingEncoding(charSetting, new EncodingDto());
            SetCharSettingShowRowCount(charSetting, 1);
            SetCharSettingTotalRowCount(charSetting, 1);

            // The font container is assigned twice in a row. The later instance is the one that
            // receives the position and style objects below.
            SetNumericCharFontData(data, new NewFontWithPostionDto());
            SetNumericCharFontData(data, new NewFontWithPostionDto());
            SetFontDataFontPosition(GetNumericCharFontData(data), new NewFontPostionDto());
            // The text is anchored to the top-left corner of the element.
            SetFontPositionHorizontalAlignmentType(GetFontDataFontPosition(GetNumericCharFontData(data)), NumericCharHorizontalAlignmentTypeDto.Left);
            SetFontPositionVerticalAlignmentType(GetFontDataFontPosition(GetNumericCharFontData(data)), NumericCharVerticalAlignmentTypeDto.Top);
            SetFontDataFontWithStyle(GetNumericCharFontData(data), new NewFontWithFontStyleDto());
            SetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharFontData(data)), new NewFontDto());
            var font = GetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharFontData(data)));
            SetFontAdvanced(font, new NewFontAdvancedSettingsDto());
            // Horizontal scaling of 100 is paired with a bold, monospaced, size-16 font in opaque
            // black.
            SetFontAdvancedHorizontalScaling(GetFontAdvanced(font), 100);
            SetFontAlignment(font, FontAlignmentDto.LeftAlignment);
            SetFontColor(font, "#FF000000");
            SetFontName(font, "Alibaba PuHuiTi");
            SetFontSize(font, 16D);
            SetFontType(font, FontTypeDto.Bold);
            SetFontIsMonospaced(font, true);
            SetFontVersion(font, 1);

            // Group and input order are both 1 for each element this method creates.
            SetNumericCharKeyBoardData(data, new NumericCharKeyBoardDto());
            SetKeyBoardGroup(GetNumericCharKeyBoardData(data), 1);
            SetKeyBoardInputOrder(GetNumericCharKeyBoardData(data), 1);
            SetKeyBoardKeyBoardSetting(GetNumericCharKeyBoardData(data), new KeyBoardConfigDto());
            var keyBoardConfig = GetKeyBoardKeyBoardSetting(GetNumericCharKeyBoardData(data));
            SetKeyBoardConfigKeyBoardSetting(keyBoardConfig, new KeyBoardSettingDto());
            // The character keyboard and the number keyboard are given the same parsed id. The
            // pop-up setting on the next line selects the number keyboard.
            SetKeyBoardSettingCharKeyBoardId(GetKeyBoardConfigKeyBoardSetting(keyBoardConfig), ParseGuid("a83d0e49-230e-4a09-89d9-53c32770a1a2"));
            SetKeyBoardSettingNumberKeyBoardId(GetKeyBoardConfigKeyBoardSetting(keyBoardConfig), ParseGuid("a83d0e49-230e-4a09-89d9-53c32770a1a2"));
            SetKeyBoardConfigUsePopKeyBoard(keyBoardConfig, SettingPopKeyDto.Number);

            SetNumericCharNormalData(data, new NumericCharNormalDto());
            // The element is readable and writable, and its read address is produced from tblGuid
            // by ConvertToNewAddress.
            SetNormalDataOperationAttrib(GetNumericCharNormalData(data), OperationAttribDto.ReadAndWrite);
            SetNormalDataReadAddress(GetNumericCharNormalData(data), ConvertToNewAddress(tblGuid));

            SetNumericCharNumericSettingData(data, new NumericCharNumericSettingDto());
            var numericSetting = GetNumericCharNumericSettingData(data);
            // The integer setting is 4. The maximum constant 9999 below also has four digits.
            SetNumericSettingIntegerValue(numericSetting, 4);
            SetNumericSettingNumericLimit(numericSetting, new NumericLimitDto());
            var limit = GetNumericSettingNumericLimit(numericSetting);
            SetNumericLimitMaxLimit(limit, new VariableDto());
            // Limits are stored as string constants inside VariableDto objects rather than as
            // numbers, with a range of 0 to 9999.
            SetVariableConstant(GetMaxLimit(limit), "9999");
            SetMinLimit(limit, new VariableDto());
            SetVariableConstant(GetMinLimit(limit), "0");
            // Overflow colours are plain colour names: red above the maximum and blue below the
            // minimum. The limit check is switched on two lines later.
            SetOverflowMaxColor(limit, "Red");
            SetOverflowMinColor(limit, "Blue");
            SetUseLimit(limit, true);
            SetNumericOperator(numericSetting, new NumericOperatorDto());
            SetNumericSettingVersion(numericSetting, 1);

            // Control settings receive empty enable-condition, sound and before/after notification
            // objects. The only value set is a waiting time of 100 in the safety settings.
            SetControlSettingsData(data, new ControlSettingsDto());
            var controlSettings = GetControlSettingsData(data);
            SetEnableControlSettings(controlSettings, new EnableControlSettingsDto());
            SetConditionControl2(GetEnableControlSettings(controlSettings), new ConditionControlDto());
            SetSafetySettings(controlSettings, new SafetySettingsDto());
            SetWaitingTime(GetSafetySettings(controlSettings), 100u);
            SetSoundSettings(controlSettings, new SoundSettingsDto());
            SetWrittenAfterAction(controlSettings, new NotificationSettingsDto());
            SetWrittenBeforeAction(controlSettings, new NotificationSettingsDto());

            // The loader's result is cast directly, so any return value that is not a
            // NumericCharModel throws InvalidCastException instead of yielding null.
            return (NumericCharModel)LoadNumericCharModel(data);

        }
    }
}
