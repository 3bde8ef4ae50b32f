/*
 * Turns one ControlSettingsPropertyInfoDto into a ControlSettingsData. It builds four parts in
 * order: enable settings, safety settings, a before-write notification and an after-write
 * notification. It then gathers them, with keyboard and focus options, into one
 * ControlSettingsDto. Values are read from the input through getter helpers and written into
 * freshly created DTOs through setter helpers. Nested enable objects are reached by chaining
 * getters, so each container must be set before any call that reads through it. Missing address
 * and condition-value objects are filled in on the input and its conditions, so the input is
 * changed as a side effect.
 */
using FenviDor.Components;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Components.Common.Sound;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Models.HMI;
using FenviDor.View;
using System.Collections.Generic;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
	public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
	{
		/// <summary>
		/// Builds a new result on each call, with nothing cached between calls.
		/// </summary>
		private ControlSettingsData BuildControlSettingsData(ControlSettingsPropertyInfoDto item)
		{
			EnableControlSettingsDto enableSettings = new EnableControlSettingsDto();
			// The condition control must exist before the following calls reach it through
			// GetConditionControl.
			SetConditionControl(enableSettings, new ConditionControlDto());
			ControlSettingsEnableTypeDto enableSettingsType = GetEnableType2(item);
			// Only Always and Condition are mapped. Any other enable type leaves the effective
			// type at the default of the new DTO.
			if (enableSettingsType == ControlSettingsEnableTypeDto.Always)
			{
				SetEffectiveType(GetConditionControl(enableSettings), EffectiveTypeDto.Always);
			}
			else if (enableSettingsType == ControlSettingsEnableTypeDto.Condition)
			{
				SetEffectiveType(GetConditionControl(enableSettings), EffectiveTypeDto.Condition);
			}
			SetEffectiveCondition(GetConditionControl(enableSettings), new EffectiveConditionDto());
			SetIsUserLevel(GetEffectiveCondition(GetConditionControl(enableSettings)), GetIsControlUserLevel(GetVisibilityInfo(item)));
			// The user-level condition is always created. When visibility info is null, its
			// MinLevel keeps its default value.
			SetUserLevelCondition(GetEffectiveCondition(GetConditionControl(enableSettings)), new UserLevelConditionDto());
			// MinLevel and IsUserPermission are copied only when visibility info exists.
			if (GetVisibilityInfo(item) != null)
			{
				((UserLevelConditionDto)GetUserLevelCondition(GetEffectiveCondition(GetConditionControl(enableSettings)))).MinLevel = GetMinEnableLevel(GetVisibilityInfo(item));
				SetIsUserPermission(GetEffectiveCondition(GetConditionControl(enableSettings)), GetIsControlUserPermission(GetVisibilityInfo(item)));
			}
			// Like the user-level condition, the permission condition always exists. PermissionId
			// is filled only when visibility info is present.
			SetUserPermissionCondition(GetEffectiveCondition(GetConditionControl(enableSettings)), new UserPermissionConditionDto());
			if (GetVisibilityInfo(item) != null)
			{
				((UserPermissionConditionDto)GetUserPermissionCondition(GetEffectiveCondition(GetConditionControl(enableSettings)))).PermissionId = GetSelectedPermission(GetVisibilityInfo(item));
			}
			SetIsLogicControl(GetEffectiveCondition(GetConditionControl(enableSettings)), GetIsControlLogic(GetVisibilityInfo(item)));
			// The logic list starts empty, so Add below works. With no visibility info, the list
			// stays empty.
			SetLogicControlCondition(GetEffectiveCondition(GetConditionControl(enableSettings)), new LogicControlConditionDto());
			((LogicControlConditionDto)GetLogicControlCondition(GetEffectiveCondition(GetConditionControl(enableSettings)))).LogicConditionItems = new List<LogicConditionItemDto>();
			if (GetVisibilityInfo(item) != null)
			{
				// Produces one LogicConditionItemDto per visibility condition, in collection
				// order.
				foreach (GraphicsVisibilityConditionInfoDto condition in ((GraphicsVisibilityInfoDto)GetVisibilityInfo(item)).ConditionCollection)
				{
					LogicConditionItemDto logicConditionItemDto = new LogicConditionItemDto();
					SetLogicRelation(logicConditionItemDto, RelationshipTypeDto.None);
					// LogicType maps as follows: And becomes And, any other value becomes Or, and
					// no value becomes None. For example, a first condition with no LogicType gets
					// None, and a second with And gets And.
					if (condition.LogicType.HasValue)
					{
						if (condition.LogicType.Value == LogicTypeDto.And)
						{
							SetLogicRelation(logicConditionItemDto, RelationshipTypeDto.And);
						}
						else
						{
							SetLogicRelation(logicConditionItemDto, RelationshipTypeDto.Or);
						}
					}
					else
					{
						SetLogicRelation(logicConditionItemDto, RelationshipTypeDto.None);
					}
					// Bit is the fallback. Only an address type of Word switches the item to Word,
					// and any other type keeps Bit.
					SetLogicCondition(logicConditionItemDto, LogicConditionTypeDto.Bit);
					AddressTypeDto conditionModel = GetConditionModel(condition);
					if (conditionModel == AddressTypeDto.Bit)
					{
						SetLogicCondition(logicConditionItemDto, LogicConditionTypeDto.Bit);
					}
					else if (conditionModel == AddressTypeDto.Word)
					{
						SetLogicCondition(logicConditionItemDto, LogicConditionTypeDto.Word);
					}
					// Bit and word logic are both filled whatever the logic condition type, so
					// switching the type later keeps both sets of data.
					SetBitLogic(logicConditionItemDto, new BitLogicConditionDto());
					// A missing address is stored back on the condition itself, so GetNewAddress
					// always receives an object.
					if (GetBitAddressInfo(condition) == null)
					{
						SetBitAddressInfo(condition, new AddressInfoDto());
					}
					SetBitLogicAddress(GetBitLogic(logicConditionItemDto), GetNewAddress(GetBitAddressInfo(condition)));
					// A true IsConditionOn gives ON, and anything else gives Off.
					if (GetIsConditionOn(condition))
					{
						SetBitStatus(GetBitLogic(logicConditionItemDto), BitStatusTypeDto.ON);
					}
					else
					{
						SetBitStatus(GetBitLogic(logicConditionItemDto), BitStatusTypeDto.Off);
					}
					SetWordLogic(logicConditionItemDto, new WordLogicConditionDto());
					if (GetWordAddressInfo(condition) == null)
					{
						SetWordAddressInfo(condition, new AddressInfoDto());
					}
					SetWordLogicAddress(GetWordLogic(logicConditionItemDto), GetNewAddress(GetWordAddressInfo(condition)));
					// An existing condition value is converted. Otherwise the condition gets an
					// empty WordConditionInfoDto and the item gets an empty WordConditionDto.
					if (GetConditionValue(condition) != null)
					{
						SetWordCondition(GetWordLogic(logicConditionItemDto), new WordConditionDto());
						SetWordCondition(GetWordLogic(logicConditionItemDto), GetWordConditionDto(GetConditionValue(condition)));
					}
					else
					{
						SetConditionValue(condition, new WordConditionInfoDto());
						SetWordCondition(GetWordLogic(logicConditionItemDto), new WordConditionDto());
					}
					((LogicControlConditionDto)GetLogicControlCondition(GetEffectiveCondition(GetConditionControl(enableSettings)))).LogicConditionItems.Add(logicConditionItemDto);
				}
			}
			// The checks run in sequence and the last true flag wins, so the precedence is
			// Disable, then ShowDirtyMark, then Hide, then NormalDisplay. For example, if
			// HideWhenNotMatch and DisableWhenNotMatch are both true, the result is Disable.
			SetInvalidOperationType(enableSettings, InvalidOperationTypeDto.NormalDisplay);
			if (ReadNormalDisplay(item))
			{
				SetInvalidOperationType(enableSettings, InvalidOperationTypeDto.NormalDisplay);
			}
			if (ReadHideWhenNotMatch(item))
			{
				SetInvalidOperationType(enableSettings, InvalidOperationTypeDto.Hide);
			}
			if (ReadShowDirtyMark(item))
			{
				SetInvalidOperationType(enableSettings, InvalidOperationTypeDto.ShowDirtyMark);
			}
			if (ReadDisableWhenNotMatch(item))
			{
				SetInvalidOperationType(enableSettings, InvalidOperationTypeDto.Disable);
			}
			// The auto-popup password flag sits on the enable settings, not on the safety
			// settings.
			WriteAutoPopupWindow(enableSettings, ReadAutoPopupPasswordWindow(item));

			// Each safety value is copied one-to-one from the input with no conversion.
			SafetySettingsDto safetySettings = new SafetySettingsDto();
			WriteSafetyMinPressTime(safetySettings, ReadMinPressTime(item));
			WriteSafetyConfirmBeforeOperation(safetySettings, ReadConfirmBeforeOperation(item));
			WriteSafetyWaitingTime(safetySettings, ReadWaitingTime(item));
			WriteSafetyRecordOperation(safetySettings, ReadRecordOperation(item));
			WriteSafetyMinInterval(safetySettings, ReadMinInterval(item));

			// Describes what is signalled before the control writes. It covers a trigger bit,
			// trigger word and trigger macro, each with its own payload.
			NotificationSettingsDto beforeNotification = new NotificationSettingsDto();
			WriteTriggerBit(beforeNotification, ReadNoticeBitAddressBefore(item));
			WriteBitNotification(beforeNotification, new BitNotificationDto());
			// A missing before-bit address is created on the input so that GetNewAddress has a
			// source.
			if (GetBeforeBitAddress2(item) == null)
			{
				SetBeforeBitAddress(item, new AddressInfoDto());
			}
			WriteBitNotificationAddress(ReadBitNotification(beforeNotification), GetNewAddress(GetBeforeBitAddress2(item)));
			BitNotifyActionTypeDto bitNotifyAction = ReadBitNotifyActionBefore(item);
			// Only the four listed actions are copied. Any other value leaves the new
			// BitNotificationDto's action at its default.
			switch (bitNotifyAction)
			{
				case BitNotifyActionTypeDto.SetOn:
					{
						WriteBitNotifyAction(ReadBitNotification(beforeNotification), BitNotifyActionTypeDto.SetOn);
						break;
					}
				case BitNotifyActionTypeDto.SetOff:
					{
						WriteBitNotifyAction(ReadBitNotification(beforeNotification), BitNotifyActionTypeDto.SetOff);
						break;
					}
				case BitNotifyActionTypeDto.Toggle:
					{
						WriteBitNotifyAction(ReadBitNotification(beforeNotification), BitNotifyActionTypeDto.Toggle);
						break;
					}
				case BitNotifyActionTypeDto.Pulse:
					{
						WriteBitNotifyAction(ReadBitNotification(beforeNotification), BitNotifyActionTypeDto.Pulse);
						break;
					}
			}
			// The pulse width is turned into an int by ConvertToInt before it is stored as the
			// pulse interval.
			WritePulseInterval(ReadBitNotification(beforeNotification), ConvertToInt(ReadPulseWidthBefore(item)));
			WriteTriggerWord(beforeNotification, ReadNoticeWordAddressBefore(item));
			WriteWordNotification(beforeNotification, new WordNotificationDto());
			// A newly created word address is tagged as Word, so it matches the type forced on the
			// copy below.
			if (GetBeforeWordAddress(item) == null)
			{
				SetBeforeWordAddress(item, new AddressInfoDto());
				SetAddressTypeDto(GetBeforeWordAddress(item), AddressTypeDto.Word);
			}
			WriteWordNotificationAddress(ReadWordNotification(beforeNotification), GetNewAddress(GetBeforeWordAddress(item)));
			// The copied address is tagged as Word whatever type the source address holds.
			WriteAddressType(ReadWordNotificationAddress(ReadWordNotification(beforeNotification)), AddressTypeDto.Word);
			WriteWordValue(ReadWordNotification(beforeNotification), ReadWriteValueBefore(item));
			WriteTriggerMacro(beforeNotification, ReadTriggerMacroBefore(item));
			// The macro id is assigned directly, next to the trigger flag set just before.
			beforeNotification.MacroId = ReadTriggerMacroBeforeId(item);

			// Mirrors the before-notification using the After getters. Here the copied word
			// address is not re-tagged after copying; only a newly created source address is typed
			// Word.
			NotificationSettingsDto afterNotification = new NotificationSettingsDto();
			WriteTriggerBit(afterNotification, ReadNoticeBitAddressAfter(item));
			WriteTriggerBit(afterNotification, ReadNoticeBitAddressAfter(item));
			WriteBitNotification(afterNotification, new BitNotificationDto());
			if (GetAfterBitAddress(item) == null)
			{
				SetAfterBitAddress(item, new AddressInfoDto());
			}
			WriteBitNotificationAddress(ReadBitNotification(afterNotification), GetNewAddress(GetAfterBitAddress(item)));
			bitNotifyAction = ReadBitNotifyActionAfter(item);
			// The bitNotifyAction variable is reused. The mapping matches the before case, and
			// unlisted values again leave the default.
			switch (bitNotifyAction)
			{
				case BitNotifyActionTypeDto.SetOn:
					{
						WriteBitNotifyAction(ReadBitNotification(afterNotification), BitNotifyActionTypeDto.SetOn);
						break;
					}
				case BitNotifyActionTypeDto.SetOff:
					{
						WriteBitNotifyAction(ReadBitNotification(afterNotification), BitNotifyActionTypeDto.SetOff);
						break;
					}
				case BitNotifyActionTypeDto.Toggle:
					{
						WriteBitNotifyAction(ReadBitNotification(afterNotification), BitNotifyActionTypeDto.Toggle);
						break;
					}
				case BitNotifyActionTypeDto.Pulse:
					{
						WriteBitNotifyAction(ReadBitNotification(afterNotification), BitNotifyActionTypeDto.Pulse);
						break;
					}
			}
			WritePulseInterval(ReadBitNotification(afterNotification), ConvertToInt(ReadPulseWidthAfter(item)));
			WriteTriggerWord(afterNotification, ReadNoticeWordAddressAfter(item));
			WriteWordNotification(afterNotification, new WordNotificationDto());
			if (GetAfterWordAddress(item) == null)
			{
				SetAfterWordAddress(item, new AddressInfoDto());
				SetAddressTypeDto(GetAfterWordAddress(item), AddressTypeDto.Word);
			}
			WriteWordNotificationAddress(ReadWordNotification(afterNotification), GetNewAddress(GetAfterWordAddress(item)));
			WriteWordValue(ReadWordNotification(afterNotification), ReadWriteValueAfter(item));
			WriteTriggerMacro(afterNotification, ReadTriggerMacroAfter(item));
			afterNotification.MacroId = ReadTriggerMacroAfterId(item);

			// Assembles the parts built above. Sound settings are always a new, empty
			// SoundSettingsDto and are not read from the input.
			ControlSettingsDto controlSettings = new ControlSettingsDto();
			WriteEnableControlSettings(controlSettings, enableSettings);
			WriteAppSoundSettings(controlSettings, new SoundSettingsDto());
			WriteSafetySettings(controlSettings, safetySettings);
			WriteWrittenBeforeAction(controlSettings, beforeNotification);
			WriteWrittenAfterAction(controlSettings, afterNotification);
			WriteUseKeyboard(controlSettings, ReadUseKeyboard(item));
			WriteKeyId(controlSettings, ReadKeyId(item));
			// Two focus flags are copied separately, one for losing focus always and one for
			// losing focus when the condition does not match.
			WriteFocuseAlwaysInvalid(controlSettings, ReadLostFocusForever(item));
			WriteFocuseConditionInvalid(controlSettings, ReadLostFocusWhenNotMatch(item));
			// The finished DTO is wrapped in a new ControlSettingsData.
			return new ControlSettingsData(controlSettings);
		}
	}
}
