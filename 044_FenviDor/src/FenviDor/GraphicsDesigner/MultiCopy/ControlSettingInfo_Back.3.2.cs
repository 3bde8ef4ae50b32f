/*
 * Loads a control's operation settings from a versioned DTO and reports which dependent properties
 * currently apply. IsPropertyEffective ties each optional property to the switch that turns it on.
 * For most of them it also requires IsEnabled, so a flag alone is not enough. Child_Fetch first
 * brings DTOs from older versions up to date by writing defaults back onto the DTO. It then copies
 * every field into the model inside a check bypass and finally marks the object as loaded rather
 * than new.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        /// <inheritdoc />
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Each gated property counts as effective only when its own switch is on and the whole
            // control setting is enabled. For example, with PlaySound true but IsEnabled false,
            // AudioToPlay is not effective. Any property not listed here falls through to the base
            // rule at the end.
            if (property == AudioToPlayProperty)
                return PlaySound ? IsEnabled : false;

            // Visibility settings only matter for the CommonFilter enable type; any other
            // EnableType makes them ineffective even while enabled.
            if (property == VisibilityInfoProperty)
                return EnableType == ControlSettingsEnableType.CommonFilter ? IsEnabled : false;

            // Unlike the other branches, the operation message depends only on IsRecordOperation
            // and ignores IsEnabled.
            if (property == OperationMsgProperty)
                return IsRecordOperation;

            if (property == TriggerMacroAfterProperty)
                return IsTriggerMacroAfter ? IsEnabled : false;

            if (property == TriggerMacroBeforeProperty)
                return IsTriggerMacroBefore ? IsEnabled : false;

            // The four notify-address branches each pair an address with its own before or after,
            // bit or word switch, so turning on one does not activate the others.
            if (property == BeforeBitAddressProperty)
                return IsNoticeBitAddressBefore ? IsEnabled : false;

            if (property == AfterWordAddressProperty)
                return IsNoticeWordAddressAfter ? IsEnabled : false;

            if (property == BeforeWordAddressProperty)
                return IsNoticeWordAddressBefore ? IsEnabled : false;

            if (property == AfterBitAddressProperty)
                return IsNoticeBitAddressAfter ? IsEnabled : false;

            // Properties without a dependency here use the base class's rule.
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// Asks the CSLA data portal to build a ControlSettingsPropertyInfo child from the DTO, so
        /// callers never construct and populate the object themselves.
        /// </summary>
        public static ControlSettingsPropertyInfo FetchAsChild(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
        {
            return DataPortal.FetchChild<ControlSettingsPropertyInfo>(controlSettingsPropertyInfoDto);
        }

        [UsedImplicitly]
        private void Child_Fetch(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
        {
            // A null DTO is rejected before any version upgrade touches it.
            if (controlSettingsPropertyInfoDto == null)
                throw new ArgumentNullException("controlSettingsPropertyInfoDto");

            // The upgrade blocks are cumulative and each one writes into the caller's DTO. A
            // version 0 DTO passes all three blocks, while a version 4 DTO only receives the
            // pulse-width defaults.
            if (controlSettingsPropertyInfoDto.Version < 1)
            {
                // These keyboard and focus-loop fields are reset to fixed defaults for DTOs older
                // than version 1, with LoopValue set to 1 rather than 0.
                controlSettingsPropertyInfoDto.IsUseKeyboard = false;
                controlSettingsPropertyInfoDto.KeyId = 0;
                controlSettingsPropertyInfoDto.IsFocuseLoop = false;
                controlSettingsPropertyInfoDto.LoopValue = 1;
            }
            if (controlSettingsPropertyInfoDto.Version < 4)
            {
                // Before version 4, bit actions come from the SetOnBefore and SetOnAfter booleans.
                // A true flag becomes SetOn and a false one becomes SetOff.
                controlSettingsPropertyInfoDto.BitNotifyActionBefore = controlSettingsPropertyInfoDto.SetOnBefore ? BitNotifyActionTypeDto.SetOn : BitNotifyActionTypeDto.SetOff;
                controlSettingsPropertyInfoDto.BitNotifyActionAfter = controlSettingsPropertyInfoDto.SetOnAfter ? BitNotifyActionTypeDto.SetOn : BitNotifyActionTypeDto.SetOff;
            }
            if (controlSettingsPropertyInfoDto.Version < 5)
            {
                // DTOs older than version 5 get a 0.2 pulse width on both sides.
                controlSettingsPropertyInfoDto.PulseWidthBefore = 0.2;
                controlSettingsPropertyInfoDto.PulseWidthAfter = 0.2;
            }

            // The bypass lets the stored values be assigned without running property checks during
            // loading.
            using (BypassPropertyChecks)
            {
                IsEnabled = controlSettingsPropertyInfoDto.IsEnabled;
                PlaySound = controlSettingsPropertyInfoDto.PlaySound;
                AudioToPlay = controlSettingsPropertyInfoDto.AudioToPlay;
                EnableType = controlSettingsPropertyInfoDto.EnableType.ToEnableType();
                IsShowDirtyMark = controlSettingsPropertyInfoDto.IsShowDirtyMark;
                IsHideWhenNotMatch = controlSettingsPropertyInfoDto.IsHideWhenNotMatch;
                // Fields added in later versions are forced to false for older DTOs. A version 2
                // DTO, for example, keeps IsDisableWhenNotMatch but loses both lost-focus flags.
                IsDisableWhenNotMatch = controlSettingsPropertyInfoDto.Version >= 2 && controlSettingsPropertyInfoDto.IsDisableWhenNotMatch;
                IsLostFocusForever = controlSettingsPropertyInfoDto.Version >= 3 && controlSettingsPropertyInfoDto.IsLostFocusForever;
                IsLostFocusWhenNotMatch = controlSettingsPropertyInfoDto.Version >= 3 && controlSettingsPropertyInfoDto.IsLostFocusWhenNotMatch;
                // Child objects are only fetched when present, so a null nested DTO leaves that
                // property at its existing value.
                if (controlSettingsPropertyInfoDto.VisibilityInfo != null)
                    VisibilityInfo = GraphicsVisibilityInfo.FetchAsChild(controlSettingsPropertyInfoDto.VisibilityInfo);
                IsAutoPopupPasswordWindow = controlSettingsPropertyInfoDto.IsAutoPopupPasswordWindow;

                MinPressTime = controlSettingsPropertyInfoDto.MinPressTime;
                IsConfirmBeforeOperation = controlSettingsPropertyInfoDto.IsConfirmBeforeOperation;
                WaitingTime = controlSettingsPropertyInfoDto.WaitingTime;
                IsRecordOperation = controlSettingsPropertyInfoDto.IsRecordOperation;
                if (controlSettingsPropertyInfoDto.OperationMsg != null)
                    OperationMsg = TitleSettingInfo.FetchAsChild(controlSettingsPropertyInfoDto.OperationMsg);
                MinInterval = controlSettingsPropertyInfoDto.MinInterval;
                TriggerMacroBefore = controlSettingsPropertyInfoDto.TriggerMacroBefore;
                TriggerMacroAfter = controlSettingsPropertyInfoDto.TriggerMacroAfter;
                IsTriggerMacroBefore = controlSettingsPropertyInfoDto.IsTriggerMacroBefore;
                IsTriggerMacroAfter = controlSettingsPropertyInfoDto.IsTriggerMacroAfter;
                IsNoticeBitAddressBefore = controlSettingsPropertyInfoDto.IsNoticeBitAddressBefore;
                IsNoticeBitAddressAfter = controlSettingsPropertyInfoDto.IsNoticeBitAddressAfter;
                IsNoticeWordAddressBefore = controlSettingsPropertyInfoDto.IsNoticeWordAddressBefore;
                IsNoticeWordAddressAfter = controlSettingsPropertyInfoDto.IsNoticeWordAddressAfter;
                if (controlSettingsPropertyInfoDto.BeforeBitAddress != null)
                    BeforeBitAddress = AddressInfo.FetchAsChild(controlSettingsPropertyInfoDto.BeforeBitAddress);
                if (controlSettingsPropertyInfoDto.BeforeWordAddress != null)
                    BeforeWordAddress = AddressInfo.FetchAsChild(controlSettingsPropertyInfoDto.BeforeWordAddress);
                if (controlSettingsPropertyInfoDto.AfterBitAddress != null)
                    AfterBitAddress = AddressInfo.FetchAsChild(controlSettingsPropertyInfoDto.AfterBitAddress);
                if (controlSettingsPropertyInfoDto.AfterWordAddress != null)
                    AfterWordAddress = AddressInfo.FetchAsChild(controlSettingsPropertyInfoDto.AfterWordAddress);
                // The DTO enums are converted to model enums here, after the version 4 upgrade has
                // already filled them in for older data.
                BitNotifyActionBefore = controlSettingsPropertyInfoDto.BitNotifyActionBefore.ToBitNotifyActionType();
                BitNotifyActionAfter = controlSettingsPropertyInfoDto.BitNotifyActionAfter.ToBitNotifyActionType();
                WriteValueBefore = controlSettingsPropertyInfoDto.WriteValueBefore;
                WriteValueAfter = controlSettingsPropertyInfoDto.WriteValueAfter;

                KeyId = controlSettingsPropertyInfoDto.KeyId;
                IsUseKeyboard = controlSettingsPropertyInfoDto.IsUseKeyboard;
                IsFocuseLoop = controlSettingsPropertyInfoDto.IsFocuseLoop;
                LoopValue = controlSettingsPropertyInfoDto.LoopValue;
                PulseWidthBefore = controlSettingsPropertyInfoDto.PulseWidthBefore;
                PulseWidthAfter = controlSettingsPropertyInfoDto.PulseWidthAfter;
            }

            // Marking the object old records it as existing, unchanged data rather than a new
            // object.
            MarkOld();
        }
    }
}
