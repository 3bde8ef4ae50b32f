/*
 * Builds a numeric/character display part for the graphics designer at a caller-given position.
 * CreateNumericCharModel fills a new NumericCharInfoDto tree with fixed defaults through the
 * class's paired Set/Get accessors. These defaults cover position and size, two graph states,
 * character and numeric settings, font, keyboard and control settings, and the caller's address is
 * bound as the read address. Each nested DTO is created and attached before its own fields are
 * set, because every later call reaches it again through a chain of getters starting at the root.
 * The finished tree goes to LoadNumericCharModel, and the result is cast to NumericCharModel and
 * returned.
 */
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesign;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Components.Common.Encoding;
using FenviDor.Font;
using FenviDor.Components.Common.KeyBoardSetting;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Components.Common.NumericLimit;
using FenviDor.Components.Common;

namespace Accessors
{
	static partial class ModelAccessors
	{
		/// <summary>
		/// NoInlining stops the JIT from inlining this method into its callers, so it always runs
		/// in its own stack frame.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel CreateNumericCharModel(object owner, object addressInfo, double x, double y, object settings)

		{



			#region 数据计算

			// Root DTO for the whole part; every later step writes into it or into objects hanging
			// off it, and only this root is passed on to LoadNumericCharModel at the end.
			var dispSettings = new FenviDor.Components.Parts.NumericCharPart.NumericCharInfoDto();
			// The unique id is the only identity value taken from a call rather than written as a
			// literal; the graph id further down is a fixed literal shared by every part built
			// here.
			SetUniqueId(dispSettings, NewUniqueId());

			SetNumericCharInfoGraphicsesProperty(dispSettings, new FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto());

			SetGraphicsName(dispSettings, "数值/字符");
			SetZIndex(dispSettings, 1);
			SetComment(dispSettings, "");
			SetComponentId(dispSettings, 1);

			SetNumericCharInfoDisplaySettings(dispSettings, new FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto());

			// The position object must be attached before the size and coordinate setters below,
			// since each of them fetches it again through GetNumericCharInfoDisplaySettings and
			// GetDisplaySettingsPosition rather than holding a local reference.
			SetDisplaySettingsPosition(GetNumericCharInfoDisplaySettings(dispSettings), new FenviDor.GraphicsDesign.GraphicsPositionDto());
			// Width and height both start at 50 and equal their minimums, so the initial box
			// cannot be shrunk below its starting size; the maximums are positive infinity, which
			// leaves growth unbounded.
			SetPositionHeight(GetDisplaySettingsPosition(GetNumericCharInfoDisplaySettings(dispSettings)), 50d);
			SetPositionMinHeight(GetDisplaySettingsPosition(GetNumericCharInfoDisplaySettings(dispSettings)), 50d);
			SetPositionMaxHeight(GetDisplaySettingsPosition(GetNumericCharInfoDisplaySettings(dispSettings)), double.PositiveInfinity);
			SetPositionMaxWidth(GetDisplaySettingsPosition(GetNumericCharInfoDisplaySettings(dispSettings)), double.PositiveInfinity);
			SetPositionMinWidth(GetDisplaySettingsPosition(GetNumericCharInfoDisplaySettings(dispSettings)), 50d);
			SetPositionWidth(GetDisplaySettingsPosition(GetNumericCharInfoDisplaySettings(dispSettings)), 50d);
			// Only X and Y vary per call: a call with x = 120 and y = 40 stores PositionX 120 and
			// PositionY 40, with the box still 50 by 50.
			SetPositionX(GetDisplaySettingsPosition(GetNumericCharInfoDisplaySettings(dispSettings)), x);
			SetPositionY(GetDisplaySettingsPosition(GetNumericCharInfoDisplaySettings(dispSettings)), y);

			SetDisplaySettingsVersion(GetNumericCharInfoDisplaySettings(dispSettings), 4);

			// The settings without position get an empty ConditionControlDto next, leaving its
			// condition fields at their constructor defaults.
			SetDisplaySettingsWithoutPosition(GetNumericCharInfoDisplaySettings(dispSettings), new FenviDor.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionDto());

			SetDisplaySettingsConditionControl(GetDisplaySettingsWithoutPosition(GetNumericCharInfoDisplaySettings(dispSettings)), new FenviDor.Components.Common.Condition.ConditionControlDto());

			SetNumericCharInfoGraphicsesProperty(dispSettings, new FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto());

			((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)GetNumericCharInfoGraphicsesProperty(dispSettings)).GraphStateInfos = new List<FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto>();

			// Two graph states are built with identical values, each as its own GraphStateInfoDto,
			// so the two list entries are separate objects and editing one leaves the other
			// unchanged. Reaching GraphStateInfos needs a cast of the getter's result, which
			// throws InvalidCastException if that result is not a GraphPropertyInfoDto.
			var graph = new FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto();

			// Colors are ARGB hex strings with alpha FF, so border, background and foreground are
			// fully opaque; the shadow color is given by name and its offsets as strings, not
			// numbers.
			SetGraphStateBorderColor(graph, "#FF808080");
			SetGraphStateFill(graph, new FenviDor.Components.Graphicses.GraphicsFillDto());
			SetFillBackgroundColor(GetGraphStateFill(graph), "#FFC0C0C0");
			// The fill type is Image, and the texture is addressed by a WPF pack URI into the
			// application's own resources, not a file on disk.
			SetGraphicsFillType(GetGraphStateFill(graph), FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillTypeDto.Image);
			SetGraphicsFillForegroundColor(GetGraphStateFill(graph), "#FFFFFFFF");
			SetGraphicsFillGradientType(GetGraphStateFill(graph), FenviDor.GraphicsDesigner.Presentation.Media.GradientTypeDto.LinearGradient);
			SetFillTextureUri(GetGraphStateFill(graph), "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png");
			SetFillUseFill(GetGraphStateFill(graph), true);
			SetGraphStateShadowColor(graph, "Black");
			SetGraphStateShadowOffsetX(graph, "4");
			SetGraphStateShadowOffsetY(graph, "4");

			((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)GetNumericCharInfoGraphicsesProperty(dispSettings)).GraphStateInfos.Add(graph);
			// A new instance is required here; re-adding the same graph object would put one
			// shared reference into the list twice.
			graph = new FenviDor.Components.Parts.SwitchPart.GraphStateInfoDto();

			// Same values as the first state; a change to the default appearance has to be made in
			// both blocks to keep them matching.
			SetGraphStateBorderColor(graph, "#FF808080");
			SetGraphStateFill(graph, new FenviDor.Components.Graphicses.GraphicsFillDto());
			SetFillBackgroundColor(GetGraphStateFill(graph), "#FFC0C0C0");
			SetGraphicsFillType(GetGraphStateFill(graph), FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillTypeDto.Image);
			SetGraphicsFillForegroundColor(GetGraphStateFill(graph), "#FFFFFFFF");
			SetGraphicsFillGradientType(GetGraphStateFill(graph), FenviDor.GraphicsDesigner.Presentation.Media.GradientTypeDto.LinearGradient);
			SetFillTextureUri(GetGraphStateFill(graph), "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png");
			SetFillUseFill(GetGraphStateFill(graph), true);
			SetGraphStateShadowColor(graph, "Black");
			SetGraphStateShadowOffsetX(graph, "4");
			SetGraphStateShadowOffsetY(graph, "4");

			((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto)GetNumericCharInfoGraphicsesProperty(dispSettings)).GraphStateInfos.Add(graph);
			// The graph id is parsed from a fixed string, so unlike the unique id every part
			// created here carries the same graph id.
			SetGraphId(GetNumericCharInfoGraphicsesProperty(dispSettings), ParseGuid("cb9a998e-dcc1-4105-ae79-25bc57b98a3e"));
			SetGraphUseGraph(GetNumericCharInfoGraphicsesProperty(dispSettings), true);
			SetGraphVersion(GetNumericCharInfoGraphicsesProperty(dispSettings), 2);

			// The special effects object is attached with its constructor defaults only; nothing
			// on it is set here.
			SetNumericCharInfoSpecialEffectsProperty(dispSettings, new FenviDor.Components.Parts.NumericCharPart.NumericCharSpecialEffectsPropertyInfoDto());

			SetNumericCharInfoVersion(dispSettings, 6);

			SetNumericCharInfoCommunicationSettingNew(dispSettings, new FenviDor.Components.Parts.CommunicationSetting.CommunicationSettingDto());

			// The communication setting gets only an empty condition control; no communication
			// fields are assigned.
			SetCommunicationSettingConditionControl(GetNumericCharInfoCommunicationSettingNew(dispSettings), new FenviDor.Components.Common.Condition.ConditionControlDto());
			SetNumericCharInfoCharSettingData(dispSettings, new FenviDor.Components.Parts.NumericCharNewPart.NumericCharCharSettingDto());
			SetCharSettingBrowseMode(GetNumericCharInfoCharSettingData(dispSettings), new FenviDor.Components.Common.BrowseMode.BrowseModeDto());

			// Browse mode offers both a scroll bar, 20 wide, and sliding-screen scrolling at the
			// same time.
			SetBrowseModeScrollBarWidth(GetCharSettingBrowseMode(GetNumericCharInfoCharSettingData(dispSettings)), 20);
			SetBrowseModeUseScrollBar(GetCharSettingBrowseMode(GetNumericCharInfoCharSettingData(dispSettings)), true);
			SetBrowseModeUseSlidingScreen(GetCharSettingBrowseMode(GetNumericCharInfoCharSettingData(dispSettings)), true);
			SetBrowseModeVersion(GetCharSettingBrowseMode(GetNumericCharInfoCharSettingData(dispSettings)), 1);
			// One character with one shown row out of one total row, so the shown row count equals
			// the total and no rows are hidden behind scrolling.
			SetCharSettingCharCount(GetNumericCharInfoCharSettingData(dispSettings), 1);
			SetCharSettingEncoding(GetNumericCharInfoCharSettingData(dispSettings), new FenviDor.Components.Common.Encoding.EncodingDto());
			SetCharSettingShowRowCount(GetNumericCharInfoCharSettingData(dispSettings), 1);
			SetCharSettingTotalRowCount(GetNumericCharInfoCharSettingData(dispSettings), 1);

			SetNumericCharInfoFontData(dispSettings, new FenviDor.Font.NewFontWithPostionDto());
			SetNumericCharInfoFontData(dispSettings, new FenviDor.Font.NewFontWithPostionDto());
			// The text position inside the part is Left/Top, which is a separate setting from the
			// font's own Center alignment set further down.
			SetFontDataFontPostion(GetNumericCharInfoFontData(dispSettings), new FenviDor.Font.NewFontPostionDto());
			SetFontPostionHorizontalAlignment(GetFontDataFontPostion(GetNumericCharInfoFontData(dispSettings)), FenviDor.Components.Parts.NumericCharPart.NumericCharHorizontalAlignmentTypeDto.Left);
			SetFontPostionVerticalAlignment(GetFontDataFontPostion(GetNumericCharInfoFontData(dispSettings)), FenviDor.Components.Parts.NumericCharPart.NumericCharVerticalAlignmentTypeDto.Top);

			SetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings), new FenviDor.Font.NewFontWithFontStyleDto());
			SetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings)), new FenviDor.Font.NewFontDto());
			SetFontAdvanced(GetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings))), new FenviDor.Font.NewFontAdvancedSettingsDto());
			// A horizontal scaling of 100 leaves glyph width unscaled relative to the font size of
			// 16.
			SetFontHorizontalScaling(GetFontAdvanced(GetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings)))), 100);
			SetFontAlignment(GetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings))), FenviDor.Models.HMI.FontAlignmentDto.Center);
			// Text color is opaque black, using the same ARGB form as the fill colors above.
			SetFontColor(GetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings))), "#FF000000");
			SetFontName(GetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings))), "Alibaba PuHuiTi");
			SetFontSize(GetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings))), 16d);
			SetFontType(GetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings))), FenviDor.Models.HMI.FontTypeDto.Vector);
			SetFontIsMonospaced(GetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings))), true);
			SetFontVersion(GetFontStyleFont(GetFontDataFontWithStyle(GetNumericCharInfoFontData(dispSettings))), 1);

			SetNumericCharInfoKeyBoardData(dispSettings, new FenviDor.Components.Parts.NumericCharNewPart.NumericCharKeyBoardDto());

			// Group and input order both start at 1, so a newly created part enters the first
			// group at the first position.
			SetKeyBoardDataGroup(GetNumericCharInfoKeyBoardData(dispSettings), 1);
			SetKeyBoardDataInputOrder(GetNumericCharInfoKeyBoardData(dispSettings), 1);
			SetKeyBoardDataKeyBoard(GetNumericCharInfoKeyBoardData(dispSettings), new FenviDor.Components.Common.KeyBoardSetting.KeyBoardConfigDto());
			SetKeyBoardConfigKeyBoardSetting(GetKeyBoardDataKeyBoard(GetNumericCharInfoKeyBoardData(dispSettings)), new FenviDor.Components.Common.KeyBoardSetting.KeyBoardSettingDto());
			// The character and number keyboard ids are parsed from the same string, so both kinds
			// of input refer to one keyboard id.
			SetKeyBoardSettingCharKeyBoardId(GetKeyBoardConfigKeyBoardSetting(GetKeyBoardDataKeyBoard(GetNumericCharInfoKeyBoardData(dispSettings))), ParseGuid("a83d0e49-230e-4a09-89d9-53c32770a1a2"));
			SetKeyBoardSettingNumberKeyBoardId(GetKeyBoardConfigKeyBoardSetting(GetKeyBoardDataKeyBoard(GetNumericCharInfoKeyBoardData(dispSettings))), ParseGuid("a83d0e49-230e-4a09-89d9-53c32770a1a2"));
			SetKeyBoardConfigUsePopKeyBoard(GetKeyBoardDataKeyBoard(GetNumericCharInfoKeyBoardData(dispSettings)), FenviDor.Components.Parts.NumericCharPart.SettingPopKeyDto.Yes);

			SetNumericCharInfoNormalData(dispSettings, new FenviDor.Components.Parts.NumericCharNewPart.NumericCharNormalDto());

			SetNormalDataOperationAttrib(GetNumericCharInfoNormalData(dispSettings), FenviDor.Components.Parts.NumericCharPart.OperationAttribDto.Pointer);
			// Only the read address is bound, converted from the supplied addressInfo with
			// ConvertAddressInfoToNew. The operation attribute is Pointer.
			SetNormalDataReadAddress(GetNumericCharInfoNormalData(dispSettings), ConvertAddressInfoToNew(addressInfo));

			SetNumericCharInfoNumericSetingData(dispSettings, new FenviDor.Components.Parts.NumericCharNewPart.NumericCharNumericSettingDto());

			// The limits are stored as string constants inside VariableDto objects, not as
			// numbers; here the configured range runs from "0" to "9999".
			SetNumericSettingIntegerValue(GetNumericCharInfoNumericSetingData(dispSettings), 4);
			SetNumericSettingNumericLimit(GetNumericCharInfoNumericSetingData(dispSettings), new FenviDor.Components.Common.NumericLimit.NumericLimitDto());
			SetNumericLimitMaxLimit(GetNumericSettingNumericLimit(GetNumericCharInfoNumericSetingData(dispSettings)), new FenviDor.Components.Common.VariableDto());
			SetVariableConstant(GetNumericLimitMaxLimit(GetNumericSettingNumericLimit(GetNumericCharInfoNumericSetingData(dispSettings))), "9999");
			SetNumericLimitMinLimit(GetNumericSettingNumericLimit(GetNumericCharInfoNumericSetingData(dispSettings)), new FenviDor.Components.Common.VariableDto());
			SetVariableConstant(GetNumericLimitMinLimit(GetNumericSettingNumericLimit(GetNumericCharInfoNumericSetingData(dispSettings))), "0");
			// OverflowMaxColor is Red and OverflowMinColor is Blue; UseLimit true on the next
			// lines turns these limits on for the part.
			SetOverflowMaxColor(GetNumericSettingNumericLimit(GetNumericCharInfoNumericSetingData(dispSettings)), "Red");
			SetOverflowMinColor(GetNumericSettingNumericLimit(GetNumericCharInfoNumericSetingData(dispSettings)), "Blue");
			SetUseLimit(GetNumericSettingNumericLimit(GetNumericCharInfoNumericSetingData(dispSettings)), true);
			// The numeric operator is left at its constructor defaults and the numeric settings
			// version is stamped afterwards.
			SetNumericOperator(GetNumericCharInfoNumericSetingData(dispSettings), new FenviDor.Components.Parts.NumericCharNewPart.NumericOperatorDto());
			SetNumericSettingVersion(GetNumericCharInfoNumericSetingData(dispSettings), 1);

			SetControlSettingsData(dispSettings, new FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto());

			SetEnableControlSettings(GetControlSettingsData(dispSettings), new FenviDor.Components.Parts.ControlSettingsNew.EnableControlSettingsDto());
			SetConditionControl(GetEnableControlSettings(GetControlSettingsData(dispSettings)), new FenviDor.Components.Common.Condition.ConditionControlDto());
			// The safety settings must exist before SetWaitingTime, which reaches them through
			// GetSafetySettings; the 100 is stored as an unsigned value.
			SetSafetySettings(GetControlSettingsData(dispSettings), new FenviDor.Components.Parts.ControlSettingsNew.SafetySettingsDto());
			SetWaitingTime(GetSafetySettings(GetControlSettingsData(dispSettings)), 100u);

			// Sound and the notifications before and after a write are attached as empty DTOs, so
			// every option they hold keeps its constructor default.
			SetSoundSettings(GetControlSettingsData(dispSettings), new FenviDor.Components.Common.Sound.SoundSettingsDto());
			SetWrittenAfterAction(GetControlSettingsData(dispSettings), new FenviDor.Components.Common.NotificationSettings.NotificationSettingsDto());
			SetWrittenBeforeAction(GetControlSettingsData(dispSettings), new FenviDor.Components.Common.NotificationSettings.NotificationSettingsDto());

			#endregion



			#region NumericChar,字符/数值

			// LoadNumericCharModel turns the finished DTO tree into a model object; the cast
			// throws InvalidCastException if that result is not a NumericCharModel.
			var Obj = (FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel)LoadNumericCharModel(dispSettings);

			#endregion



			// The caller receives the typed model, and dispSettings itself is not returned or
			// stored anywhere by this method.
			return Obj;
		}
	}
}
