/*
 * Builds a ControlSettingsDto from a control's property info, as an extension method on
 * ControlSettingsPropertyInfoDto. Each group of settings is produced by its own helper and then
 * assembled in one object initializer. The enable settings delegate their condition to
 * ToConditionControlDataDto and pick a single invalid-operation mode from three flags. The
 * before-write and after-write notification helpers have the same shape, differing only in which
 * source fields they read.
 */
using FenviDor.Components;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Components.Common.Sound;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Address;
using FenviDor.Components.Parts;

namespace FenviDor.Hmi.Models.ToDataDto
{
    /// <summary>
    /// 控制设置转换
    /// </summary>
    public static class ToControlSettingsDataDto
    {
        /// <summary>
        /// The helpers only read from propertyInfoDto. Calling this again on the same input builds
        /// a fresh, independent set of DTOs.
        /// </summary>
        public static ControlSettingsDto Converter(this ControlSettingsPropertyInfoDto propertyInfoDto)
        {
            return new ControlSettingsDto
            {
                EnableControlSettings = GetEnableControlSettingsDto(propertyInfoDto),
                IsFocuseConditionInvalid = propertyInfoDto.IsLostFocusWhenNotMatch,
                IsFocuseAlawysInvalid = propertyInfoDto.IsLostFocusForever,
                KeyId = propertyInfoDto.KeyId,
                SafetySettings = GetSafetySettingsDto(propertyInfoDto),
                SoundSettings = GetSoundSettingsDto(propertyInfoDto),
                UseKeyboard = propertyInfoDto.IsUseKeyboard,
                WrittenAfterAction = GetNotificationSettingsAfterDto(propertyInfoDto),
                WrittenBeforeAction = GetNotificationSettingsBeforeDto(propertyInfoDto)
            };
        }

        private static EnableControlSettingsDto GetEnableControlSettingsDto(ControlSettingsPropertyInfoDto propertyInfo)
        {
            var enableControlSettings=new EnableControlSettingsDto
            {
                AutoPopupWindow = propertyInfo.IsAutoPopupPasswordWindow,
                ConditionControl = ToConditionControlDataDto.Converter(propertyInfo.VisibilityInfo, propertyInfo.EnableType.ToString())
            };
            // Order matters: when no flag is set, the result is None. Otherwise the
            // dirty mark wins over disable, and disable wins over hide.
            if (!propertyInfo.IsShowDirtyMark && !propertyInfo.IsHideWhenNotMatch && !propertyInfo.IsDisableWhenNotMatch)
            {
                enableControlSettings.InvalidOperationType = InvalidOperationTypeDto.None;
            }
            else if (propertyInfo.IsShowDirtyMark)
            {
                enableControlSettings.InvalidOperationType = InvalidOperationTypeDto.ShowInvalidMark;
            }
            else if (propertyInfo.IsDisableWhenNotMatch)
            {
                enableControlSettings.InvalidOperationType = InvalidOperationTypeDto.Disable;
            }
            else if (propertyInfo.IsHideWhenNotMatch)
            {
                enableControlSettings.InvalidOperationType = InvalidOperationTypeDto.Hidden;
            }

            return enableControlSettings;
        }

        private static SafetySettingsDto GetSafetySettingsDto(ControlSettingsPropertyInfoDto dto)
        {
            // OperationMsg is passed through the localized-texts converter. The numeric timing
            // fields are copied without change or range checks.
            return new SafetySettingsDto
            {
                IsConfirmBeforeOperation = dto.IsConfirmBeforeOperation,
                IsRecordOperation = dto.IsRecordOperation,
                MinInterval = dto.MinInterval,
                MinPressTime = dto.MinPressTime,
                WaitingTime = dto.WaitingTime,
                LocalizedTexts = ToLocalizedTextsDto.Converter(dto.OperationMsg)
            };
        }

        private static SoundSettingsDto GetSoundSettingsDto(ControlSettingsPropertyInfoDto dto)
        {
            return new SoundSettingsDto
            {
                Audio = dto.AudioToPlay,
                UseSound = dto.PlaySound
            };
        }

        //写后动作
        private static NotificationSettingsDto GetNotificationSettingsAfterDto(ControlSettingsPropertyInfoDto dto)
        {
            // The trigger flags are always copied, but each matching detail object or macro id is
            // only set when its flag is true. With a flag off, that field stays at its default.
            NotificationSettingsDto notificationSettings=new NotificationSettingsDto
            {
                IsTriggerBit = dto.IsNoticeBitAddressAfter,
                IsTriggerWord = dto.IsNoticeWordAddressAfter,
                IsTriggerMacro = dto.IsTriggerMacroAfter,
            };

            if (dto.IsNoticeBitAddressAfter)
            {
                notificationSettings.BitNotification = new BitNotificationDto
                {
                    Address = dto.AfterBitAddress.ToNewAddress(),
                    NotifyAction = dto.BitNotifyActionAfter,
                    PulseInterval = (int) (dto.PulseWidthAfter*10)
                };
            }
            if (dto.IsNoticeWordAddressAfter)
            {
                notificationSettings.WordNotification=new WordNotificationDto
                {
                    Address=dto.AfterWordAddress.ToNewAddress(),
                    WordValue=dto.WriteValueAfter,
                }; 
            }
            // MacroId is left unset unless the macro trigger is on, even if TriggerMacroAfter
            // holds a value.
            if (dto.IsTriggerMacroAfter)
            {
                notificationSettings.MacroId = dto.TriggerMacroAfter;
            }
            return notificationSettings;
        }

        //写前动作
        private static NotificationSettingsDto GetNotificationSettingsBeforeDto(ControlSettingsPropertyInfoDto dto)
        {
            // Same construction as the after-write helper, reading the Before fields instead of
            // the After fields.
            NotificationSettingsDto notificationSettings = new NotificationSettingsDto
            {
                IsTriggerBit = dto.IsNoticeBitAddressBefore,
                IsTriggerWord = dto.IsNoticeWordAddressBefore,
                IsTriggerMacro = dto.IsTriggerMacroBefore,
            };

            if (dto.IsNoticeBitAddressBefore)
            {
                notificationSettings.BitNotification = new BitNotificationDto
                {
                    Address = dto.BeforeBitAddress.ToNewAddress(),
                    NotifyAction = dto.BitNotifyActionBefore,
                    PulseInterval = (int)(dto.PulseWidthBefore * 10)
                };
            }
            if (dto.IsNoticeWordAddressBefore)
            {
                notificationSettings.WordNotification = new WordNotificationDto
                {
                    Address = dto.BeforeWordAddress.ToNewAddress(),
                    WordValue = dto.WriteValueBefore,
                };
            }
            if (dto.IsTriggerMacroBefore)
            {
                notificationSettings.MacroId = dto.TriggerMacroBefore;
            }
            return notificationSettings;
        }
    }
}
