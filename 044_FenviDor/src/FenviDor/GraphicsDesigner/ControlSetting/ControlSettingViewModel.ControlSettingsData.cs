/*
 * Converts a control's settings property info into a ControlSettingsData by building a new
 * ControlSettingsDto piece by piece. It first builds the enable control settings: the effective
 * type, the user-level, permission and logic conditions taken from the visibility info, and an
 * invalid-operation type. It then builds the safety settings and one notification settings object
 * for before the write and one for after it, and finally assembles them. Each nested DTO is
 * created and attached through a setter before later setters reach it through the matching getter,
 * so the order of steps matters. Where the source holds a null address or condition value, a new
 * default is handed to the setter on the source object before conversion.
 */
namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public partial class ControlSettingViewModel : FenviDor.View.DialogScreenBase<FenviDor.Components.Parts.ControlSettingsPropertyInfo>
    {
        /// <summary>
        /// Maps one ControlSettingsPropertyInfoDto to a new ControlSettingsData. The source is read
        /// through getters but is also written through setters wherever an address or condition
        /// value is null. A null visibility info skips the guarded blocks. MinLevel,
        /// IsUserPermission and PermissionId then keep the defaults of their new DTOs, and the
        /// logic item list stays empty.
        /// </summary>
        private FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.ControlSettingsData BuildControlSettingsData(FenviDor.Components.Parts.ControlSettingsPropertyInfoDto propertyInfo)
        {
            FenviDor.Components.Parts.ControlSettingsNew.EnableControlSettingsDto enableControlSettingsDto = new FenviDor.Components.Parts.ControlSettingsNew.EnableControlSettingsDto();
            // The condition control is attached first because every later enable step reaches it
            // only through GetConditionControl on this DTO.
            SetConditionControl(enableControlSettingsDto, new FenviDor.Components.Common.Condition.ConditionControlDto());

            FenviDor.Components.Parts.ControlSettingsEnableTypeDto controlSettingsEnableTypeDto = propertyInfo.EnableType;
            // Only Always and Condition are mapped. Any other enable type leaves the effective type
            // at whatever a new ConditionControlDto holds.
            if (controlSettingsEnableTypeDto == FenviDor.Components.Parts.ControlSettingsEnableTypeDto.Always)
            {
                SetEffectiveType(GetConditionControl(enableControlSettingsDto), FenviDor.Components.Common.Condition.EffectiveTypeDto.Always);
            }
            else if (controlSettingsEnableTypeDto == FenviDor.Components.Parts.ControlSettingsEnableTypeDto.Condition)
            {
                SetEffectiveType(GetConditionControl(enableControlSettingsDto), FenviDor.Components.Common.Condition.EffectiveTypeDto.Condition);
            }

            // The effective condition must be attached before the user-level, permission and logic
            // setters that follow, since each of them reaches it through GetEffectiveCondition.
            SetEffectiveCondition(GetConditionControl(enableControlSettingsDto), new FenviDor.Components.Common.Condition.EffectiveConditionDto());
            SetIsUserLevel(GetEffectiveCondition(GetConditionControl(enableControlSettingsDto)), GetIsControlUserLevel(GetVisibilityInfo(propertyInfo)));
            // A fresh UserLevelConditionDto is attached unconditionally. It receives MinLevel from
            // GetMinEnableLevel only when visibility info is present, and the cast below relies on
            // GetUserLevelCondition returning this type.
            SetUserLevelCondition(GetEffectiveCondition(GetConditionControl(enableControlSettingsDto)), new FenviDor.Components.Common.Condition.UserLevelConditionDto());
            if (GetVisibilityInfo(propertyInfo) != null)
            {
                ((FenviDor.Components.Common.Condition.UserLevelConditionDto)GetUserLevelCondition(GetEffectiveCondition(GetConditionControl(enableControlSettingsDto)))).MinLevel = GetMinEnableLevel(GetVisibilityInfo(propertyInfo));
                // IsUserPermission is set only inside this guarded block, while IsUserLevel and
                // IsLogicControl are set outside any null check.
                SetIsUserPermission(GetEffectiveCondition(GetConditionControl(enableControlSettingsDto)), GetIsControlUserPermission(GetVisibilityInfo(propertyInfo)));
            }

            // The permission condition is always attached; PermissionId is copied from
            // GetSelectedPermission2 only when visibility info exists.
            SetUserPermissionCondition(GetEffectiveCondition(GetConditionControl(enableControlSettingsDto)), new FenviDor.Components.Common.Condition.UserPermissionConditionDto());
            if (GetVisibilityInfo(propertyInfo) != null)
            {
                ((FenviDor.Components.Common.Condition.UserPermissionConditionDto)GetUserPermissionCondition(GetEffectiveCondition(GetConditionControl(enableControlSettingsDto)))).PermissionId = GetSelectedPermission2(GetVisibilityInfo(propertyInfo));
            }

            SetIsLogicControl(GetEffectiveCondition(GetConditionControl(enableControlSettingsDto)), GetIsControlLogic(GetVisibilityInfo(propertyInfo)));
            // The item list is created before the loop because each converted condition is
            // appended to it. With no visibility info or an empty ConditionCollection, it stays
            // empty.
            SetLogicControlCondition(GetEffectiveCondition(GetConditionControl(enableControlSettingsDto)), new FenviDor.Components.Common.Condition.LogicControlConditionDto());
            ((FenviDor.Components.Common.Condition.LogicControlConditionDto)GetLogicControlCondition(GetEffectiveCondition(GetConditionControl(enableControlSettingsDto)))).LogicConditionItems = new System.Collections.Generic.List<FenviDor.Components.Common.Condition.LogicConditionItemDto>();

            if (GetVisibilityInfo(propertyInfo) != null)
            {
                // Produces one LogicConditionItemDto per source condition and appends it in
                // collection order.
                foreach (FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto current in ((FenviDor.Components.Graphicses.GraphicsVisibilityInfoDto)GetVisibilityInfo(propertyInfo)).ConditionCollection)
                {
                    FenviDor.Components.Common.Condition.LogicConditionItemDto logicConditionItemDto = new FenviDor.Components.Common.Condition.LogicConditionItemDto();
                    // The relation starts at None. A null LogicType keeps None, AND maps to AND,
                    // and every other non-null value maps to OR.
                    SetLogicRelation(logicConditionItemDto, FenviDor.Models.HMI.RelationshipTypeDto.None);

                    FenviDor.Models.HMI.LogicTypeDto? logicTypeDto = current.LogicType;
                    if (logicTypeDto.HasValue)
                    {
                        logicTypeDto = current.LogicType;
                        if (logicTypeDto == FenviDor.Models.HMI.LogicTypeDto.AND)
                        {
                            SetLogicRelation(logicConditionItemDto, FenviDor.Models.HMI.RelationshipTypeDto.AND);
                        }
                        else
                        {
                            SetLogicRelation(logicConditionItemDto, FenviDor.Models.HMI.RelationshipTypeDto.OR);
                        }
                    }
                    else
                    {
                        SetLogicRelation(logicConditionItemDto, FenviDor.Models.HMI.RelationshipTypeDto.None);
                    }

                    // Bit is the default condition type. A Bit address gives Bit, a Word address
                    // gives Word, and any other AddressTypeDto keeps Bit.
                    SetLogicCondition(logicConditionItemDto, FenviDor.Components.Common.Condition.LogicConditionTypeDto.Bit);
                    FenviDor.Models.HMI.AddressTypeDto addressTypeDto = GetConditionModel(current);
                    if (addressTypeDto == FenviDor.Models.HMI.AddressTypeDto.Bit)
                    {
                        SetLogicCondition(logicConditionItemDto, FenviDor.Components.Common.Condition.LogicConditionTypeDto.Bit);
                    }
                    else if (addressTypeDto == FenviDor.Models.HMI.AddressTypeDto.Word)
                    {
                        SetLogicCondition(logicConditionItemDto, FenviDor.Components.Common.Condition.LogicConditionTypeDto.Word);
                    }

                    // Both a bit logic and a word logic are built for every item, whatever
                    // condition type was chosen above. For example, a Word condition with
                    // IsConditionOn false still gets BitStatus Off and a converted bit address.
                    SetBitLogic(logicConditionItemDto, new FenviDor.Components.Common.Condition.BitLogicConditionDto());
                    if (GetBitAddressInfo(current) == null)
                    {
                        // The default is written through the setter of the source condition, not
                        // of the new item, and is then read back through GetBitAddressInfo for
                        // ConvertToNewAddress.
                        SetBitAddressInfo(current, new FenviDor.Models.HMI.AddressInfoDto());
                    }
                    SetBitLogicAddress(GetBitLogic(logicConditionItemDto), ConvertToNewAddress(GetBitAddressInfo(current)));
                    // IsConditionOn true gives BitStatus On and false gives Off; there is no third
                    // state.
                    if (GetIsConditionOn(current))
                    {
                        SetBitStatus(GetBitLogic(logicConditionItemDto), FenviDor.Components.Common.Condition.BitStatusTypeDto.On);
                    }
                    else
                    {
                        SetBitStatus(GetBitLogic(logicConditionItemDto), FenviDor.Components.Common.Condition.BitStatusTypeDto.Off);
                    }

                    SetWordLogic(logicConditionItemDto, new FenviDor.Components.Common.Condition.WordLogicConditionDto());
                    if (GetWordAddressInfo(current) == null)
                    {
                        SetWordAddressInfo(current, new FenviDor.Models.HMI.AddressInfoDto());
                    }
                    SetWordLogicAddress(GetWordLogic(logicConditionItemDto), ConvertToNewAddress(GetWordAddressInfo(current)));
                    // A present condition value is converted by ConvertToWordConditionDto. Without
                    // one, the source condition gets a new WordConditionInfoDto through its setter
                    // and the item gets a default WordConditionDto instead of a converted one.
                    if (GetConditionValue(current) != null)
                    {
                        SetWordCondition(GetWordLogic(logicConditionItemDto), new FenviDor.Components.Common.WordConditionDto());
                        SetWordCondition(GetWordLogic(logicConditionItemDto), ConvertToWordConditionDto(GetConditionValue(current)));
                    }
                    else
                    {
                        SetConditionValue(current, new FenviDor.Models.HMI.WordConditionInfoDto());
                        SetWordCondition(GetWordLogic(logicConditionItemDto), new FenviDor.Components.Common.WordConditionDto());
                    }

                    ((FenviDor.Components.Common.Condition.LogicControlConditionDto)GetLogicControlCondition(GetEffectiveCondition(GetConditionControl(enableControlSettingsDto)))).LogicConditionItems.Add(logicConditionItemDto);
                }
            }

            // None (normal display) is the starting value, and each later check overrides the earlier ones, so
            // precedence is Disable, then ShowInvalidMark, then Hidden, then None. For example,
            // HideWhenNotMatch and DisableWhenNotMatch both true gives Disable.
            SetInvalidOperationType(enableControlSettingsDto, FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.None);
            if (GetNormalDisplay(propertyInfo))
            {
                SetInvalidOperationType(enableControlSettingsDto, FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.None);
            }
            if (GetHideWhenNotMatch(propertyInfo))
            {
                SetInvalidOperationType(enableControlSettingsDto, FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.Hidden);
            }
            if (GetShowDirtyMark(propertyInfo))
            {
                SetInvalidOperationType(enableControlSettingsDto, FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.ShowInvalidMark);
            }
            if (GetDisableWhenNotMatch(propertyInfo))
            {
                SetInvalidOperationType(enableControlSettingsDto, FenviDor.Components.Parts.ControlSettingsNew.InvalidOperationTypeDto.Disable);
            }
            // AutoPopupWindow copies AutoPopupPasswordWindow as is, independent of the
            // invalid-operation type chosen above.
            SetAutoPopupWindow(enableControlSettingsDto, GetAutoPopupPasswordWindow(propertyInfo));

            // Safety settings are a field-by-field copy, and no value is checked or clamped here.
            // MinInterval comes from GetMinInterval2 and WaitingTime2 from GetWaitingTime2.
            FenviDor.Components.Parts.ControlSettingsNew.SafetySettingsDto safetySettingsDto = new FenviDor.Components.Parts.ControlSettingsNew.SafetySettingsDto();
            SetMinPressTime(safetySettingsDto, GetMinPressTime(propertyInfo));
            SetConfirmBeforeOperation(safetySettingsDto, GetConfirmBeforeOperation(propertyInfo));
            SetWaitingTime2(safetySettingsDto, GetWaitingTime2(propertyInfo));
            SetRecordOperation(safetySettingsDto, GetRecordOperation(propertyInfo));
            SetMinInterval(safetySettingsDto, GetMinInterval2(propertyInfo));

            // This DTO is later stored through SetWrittenBeforeAction. The after block further
            // down repeats the same steps using the After getters.
            FenviDor.Components.Common.NotificationSettings.NotificationSettingsDto notificationSettingsDto = new FenviDor.Components.Common.NotificationSettings.NotificationSettingsDto();
            SetTriggerBit(notificationSettingsDto, GetNoticeBitAddressBefore2(propertyInfo));
            SetBitNotification(notificationSettingsDto, new FenviDor.Components.Common.NotificationSettings.BitNotificationDto());
            // As with the condition addresses, a null before-bit address is replaced through the
            // setter on propertyInfo and then read back for conversion.
            if (GetBeforeBitAddress2(propertyInfo) == null)
            {
                SetBeforeBitAddress(propertyInfo, new FenviDor.Models.HMI.AddressInfoDto());
            }
            SetBitNotificationAddress(GetBitNotification(notificationSettingsDto), ConvertToNewAddress(GetBeforeBitAddress2(propertyInfo)));
            // There is no default branch. An action outside On, Off, OffPulse and OnPulse leaves
            // BitNotifyAction at the default of a new BitNotificationDto.
            switch (GetBitNotifyActionBefore(propertyInfo))
            {
                case FenviDor.Components.Parts.BitNotifyActionTypeDto.On:
                    SetBitNotifyAction(GetBitNotification(notificationSettingsDto), FenviDor.Components.Parts.BitNotifyActionTypeDto.On);
                    break;
                case FenviDor.Components.Parts.BitNotifyActionTypeDto.Off:
                    SetBitNotifyAction(GetBitNotification(notificationSettingsDto), FenviDor.Components.Parts.BitNotifyActionTypeDto.Off);
                    break;
                case FenviDor.Components.Parts.BitNotifyActionTypeDto.OffPulse:
                    SetBitNotifyAction(GetBitNotification(notificationSettingsDto), FenviDor.Components.Parts.BitNotifyActionTypeDto.OffPulse);
                    break;
                case FenviDor.Components.Parts.BitNotifyActionTypeDto.OnPulse:
                    SetBitNotifyAction(GetBitNotification(notificationSettingsDto), FenviDor.Components.Parts.BitNotifyActionTypeDto.OnPulse);
                    break;
            }
            // The pulse width goes through ToInt32Value and is stored as the pulse interval, even
            // when the notify action is On or Off rather than a pulse.
            SetPulseInterval(GetBitNotification(notificationSettingsDto), ToInt32Value(GetPulseWidthBefore(propertyInfo)));
            SetTriggerWord(notificationSettingsDto, GetNoticeWordAddressBefore(propertyInfo));
            SetWordNotification(notificationSettingsDto, new FenviDor.Components.Common.NotificationSettings.WordNotificationDto());
            // A null before-word address is created on the source and tagged Word there before it
            // is converted.
            if (GetBeforeWordAddress2(propertyInfo) == null)
            {
                SetBeforeWordAddress(propertyInfo, new FenviDor.Models.HMI.AddressInfoDto());
                SetAddressInfoDtoType(GetBeforeWordAddress2(propertyInfo), FenviDor.Models.HMI.AddressTypeDto.Word);
            }
            SetWordNotificationAddress(GetWordNotification(notificationSettingsDto), ConvertToNewAddress(GetBeforeWordAddress2(propertyInfo)));
            // The converted word notification address is set to Word here, whatever type the
            // source address carried.
            SetAddressType(GetWordNotificationAddress(GetWordNotification(notificationSettingsDto)), FenviDor.Models.HMI.AddressTypeDto.Word);
            SetWordValue(GetWordNotification(notificationSettingsDto), GetWriteValueBefore(propertyInfo));
            // The macro trigger flag and the macro id are copied independently, so an id is stored
            // even when the trigger is off.
            SetTriggerMacro(notificationSettingsDto, GetTriggerMacroBeforeEnabled(propertyInfo));
            notificationSettingsDto.MacroId = GetTriggerMacroBeforeId(propertyInfo);

            // Builds the after-action notification, stored later through SetWrittenAfterAction.
            // Its TriggerBit comes from GetNoticeBitAddressAfter2.
            FenviDor.Components.Common.NotificationSettings.NotificationSettingsDto afterNotificationSettingsDto = new FenviDor.Components.Common.NotificationSettings.NotificationSettingsDto();
            SetTriggerBit(afterNotificationSettingsDto, GetNoticeBitAddressAfter2(propertyInfo));
            SetTriggerBit(afterNotificationSettingsDto, GetNoticeBitAddressAfter2(propertyInfo));
            SetBitNotification(afterNotificationSettingsDto, new FenviDor.Components.Common.NotificationSettings.BitNotificationDto());
            if (GetAfterBitAddress(propertyInfo) == null)
            {
                SetAfterBitAddress(propertyInfo, new FenviDor.Models.HMI.AddressInfoDto());
            }
            SetBitNotificationAddress(GetBitNotification(afterNotificationSettingsDto), ConvertToNewAddress(GetAfterBitAddress(propertyInfo)));
            // Follows the same mapping as the before switch. Only On, Off, OffPulse and OnPulse
            // are copied; any other action keeps the default of the new BitNotificationDto.
            switch (GetBitNotifyActionAfter(propertyInfo))
            {
                case FenviDor.Components.Parts.BitNotifyActionTypeDto.On:
                    SetBitNotifyAction(GetBitNotification(afterNotificationSettingsDto), FenviDor.Components.Parts.BitNotifyActionTypeDto.On);
                    break;
                case FenviDor.Components.Parts.BitNotifyActionTypeDto.Off:
                    SetBitNotifyAction(GetBitNotification(afterNotificationSettingsDto), FenviDor.Components.Parts.BitNotifyActionTypeDto.Off);
                    break;
                case FenviDor.Components.Parts.BitNotifyActionTypeDto.OffPulse:
                    SetBitNotifyAction(GetBitNotification(afterNotificationSettingsDto), FenviDor.Components.Parts.BitNotifyActionTypeDto.OffPulse);
                    break;
                case FenviDor.Components.Parts.BitNotifyActionTypeDto.OnPulse:
                    SetBitNotifyAction(GetBitNotification(afterNotificationSettingsDto), FenviDor.Components.Parts.BitNotifyActionTypeDto.OnPulse);
                    break;
            }
            SetPulseInterval(GetBitNotification(afterNotificationSettingsDto), ToInt32Value(GetPulseWidthAfter(propertyInfo)));
            SetTriggerWord(afterNotificationSettingsDto, GetNoticeWordAddressAfter(propertyInfo));
            SetWordNotification(afterNotificationSettingsDto, new FenviDor.Components.Common.NotificationSettings.WordNotificationDto());
            // A null after-word address is created on propertyInfo and tagged Word there. Unlike
            // the before block, the converted address is not set to Word afterwards, so it carries
            // whatever type ConvertToNewAddress produces.
            if (GetAfterWordAddress2(propertyInfo) == null)
            {
                SetAfterWordAddress(propertyInfo, new FenviDor.Models.HMI.AddressInfoDto());
                SetAddressInfoDtoType(GetAfterWordAddress2(propertyInfo), FenviDor.Models.HMI.AddressTypeDto.Word);
            }
            SetWordNotificationAddress(GetWordNotification(afterNotificationSettingsDto), ConvertToNewAddress(GetAfterWordAddress2(propertyInfo)));
            SetWordValue(GetWordNotification(afterNotificationSettingsDto), GetWriteValueAfter(propertyInfo));
            SetTriggerMacro(afterNotificationSettingsDto, GetTriggerMacroAfterEnabled(propertyInfo));
            afterNotificationSettingsDto.MacroId = GetTriggerMacroAfterId(propertyInfo);

            // Assembles the parts built above. Sound settings are always a fresh default
            // SoundSettingsDto with nothing taken from propertyInfo.
            FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto controlSettingsDataNew = new FenviDor.Components.Parts.ControlSettingsNew.ControlSettingsDto();
            SetEnableControlSettings(controlSettingsDataNew, enableControlSettingsDto);
            SetSoundSettings(controlSettingsDataNew, new FenviDor.Components.Common.Sound.SoundSettingsDto());
            SetSafetySettings(controlSettingsDataNew, safetySettingsDto);
            SetWrittenBeforeAction(controlSettingsDataNew, notificationSettingsDto);
            SetWrittenAfterAction(controlSettingsDataNew, afterNotificationSettingsDto);
            SetUseKeyboard(controlSettingsDataNew, GetUseKeyboard(propertyInfo));
            SetKeyId(controlSettingsDataNew, GetKeyId(propertyInfo));
            // LostFocusForever maps to FocusAlwaysInvalid and LostFocusWhenNotMatch to
            // FocusConditionInvalid. Both flags are copied as is, so both may be true at once.
            SetFocusAlwaysInvalid(controlSettingsDataNew, GetLostFocusForever(propertyInfo));
            SetFocusConditionInvalid(controlSettingsDataNew, GetLostFocusWhenNotMatch(propertyInfo));
            // The assembled DTO is wrapped in a new ControlSettingsData, and nothing in this
            // method keeps a reference to it.
            return new FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew.ControlSettingsData(controlSettingsDataNew);
        }
    }
}
