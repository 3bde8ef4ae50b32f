/*
 * Converts a control's settings model into a ControlSettingsPropertyInfoDto in a single pass.
 * Scalar flags and values are copied directly. Enum-typed settings go through
 * ConvertEnableTypeToDto and ConvertBitNotifyActionTypeToDto. The nested visibility, title and
 * address objects are copied by SaveVisibilityInfo, SaveTitleSetting and SaveAddressInfo. The
 * method keeps no state between calls. It does write AddressType on the source's word addresses
 * before copying them. Every result carries a fixed version number.
 */
using System;
using Caliburn.Micro;
using ContinuousLinq;
using Torvoto.Core.Models;
using Torvoto.Core.Models.Address;
using Torvoto.Core.Services;
using FenviDor.Commons;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.Models.HMIConfigration;
using Torvoto.Core.Models.Enums;
using FenviDor.View;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Hmi.Components.Parts;
using Csla.Core;
using FenviDor.Services;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {
        /// <summary>
        /// Expects a non-null settings object. A null argument throws a NullReferenceException at
        /// the first member read. The result is built and returned in one call, with nothing cached
        /// on the view model.
        /// </summary>
        public ControlSettingsPropertyInfoDto PropertyInfoToPropertyInfoDto(ControlSettingsPropertyInfo controlSettingsProperty)
        { 
            ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto = null;

            if (controlSettingsPropertyInfoDto == null)
            {
                // The variable was just set to null, so this branch always runs and the copy below
                // always writes into a freshly created DTO.
                controlSettingsPropertyInfoDto = new ControlSettingsPropertyInfoDto();
            }

            controlSettingsPropertyInfoDto.NormalDisplay = controlSettingsProperty.NormalDisplay;
            controlSettingsPropertyInfoDto.IsEnabled = controlSettingsProperty.IsEnabled;
            controlSettingsPropertyInfoDto.PlaySound = controlSettingsProperty.PlaySound;
            controlSettingsPropertyInfoDto.AudioToPlay = controlSettingsProperty.AudioToPlay;
            // The enable type is passed through ConvertEnableTypeToDto to turn the model's value
            // into the DTO's form, instead of being assigned directly like the flags around it.
            controlSettingsPropertyInfoDto.EnableType = ConvertEnableTypeToDto(controlSettingsProperty.EnableType);
            controlSettingsPropertyInfoDto.IsShowDirtyMark = controlSettingsProperty.IsShowDirtyMark;
            controlSettingsPropertyInfoDto.IsHideWhenNotMatch = controlSettingsProperty.IsHideWhenNotMatch;
            controlSettingsPropertyInfoDto.IsDisableWhenNotMatch = controlSettingsProperty.IsDisableWhenNotMatch;
            controlSettingsPropertyInfoDto.IsLostFocusForever = controlSettingsProperty.IsLostFocusForever;
            controlSettingsPropertyInfoDto.IsLostFocusWhenNotMatch = controlSettingsProperty.IsLostFocusWhenNotMatch;

            // Nested objects are copied only when the source has one. When the source member is
            // null, the DTO member is left as the new DTO already holds it.
            if (controlSettingsProperty.VisibilityInfo != null)
            {
                // Allocation happens only if the DTO has no visibility object yet, so any instance
                // it already holds is reused. SaveVisibilityInfo then fills that target from the
                // source.
                if (controlSettingsPropertyInfoDto.VisibilityInfo == null)
                {
                    controlSettingsPropertyInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
                }

                SaveVisibilityInfo(controlSettingsProperty.VisibilityInfo, controlSettingsPropertyInfoDto.VisibilityInfo);
            }

            controlSettingsPropertyInfoDto.IsAutoPopupPasswordWindow = controlSettingsProperty.IsAutoPopupPasswordWindow;
            controlSettingsPropertyInfoDto.MinPressTime = controlSettingsProperty.MinPressTime;
            controlSettingsPropertyInfoDto.IsConfirmBeforeOperation = controlSettingsProperty.IsConfirmBeforeOperation;
            controlSettingsPropertyInfoDto.WaitingTime = controlSettingsProperty.WaitingTime;
            controlSettingsPropertyInfoDto.IsRecordOperation = controlSettingsProperty.IsRecordOperation;

            // The operation message follows the same pattern. SaveTitleSetting copies into a
            // TitleSettingInfoDto, which is created only if the DTO lacks one.
            if (controlSettingsProperty.OperationMsg != null)
            {
                if (controlSettingsPropertyInfoDto.OperationMsg == null)
                {
                    controlSettingsPropertyInfoDto.OperationMsg = new TitleSettingInfoDto();
                }

                SaveTitleSetting(controlSettingsProperty.OperationMsg, controlSettingsPropertyInfoDto.OperationMsg);
            }

            controlSettingsPropertyInfoDto.MinInterval = controlSettingsProperty.MinInterval;

            controlSettingsPropertyInfoDto.TriggerMacroBefore = controlSettingsProperty.TriggerMacroBefore;
            controlSettingsPropertyInfoDto.TriggerMacroAfter = controlSettingsProperty.TriggerMacroAfter;
            controlSettingsPropertyInfoDto.IsTriggerMacroBefore= controlSettingsProperty.IsTriggerMacroBefore;
            controlSettingsPropertyInfoDto.IsTriggerMacroAfter = controlSettingsProperty.IsTriggerMacroAfter;

            controlSettingsPropertyInfoDto.IsNoticeBitAddressBefore = controlSettingsProperty.IsNoticeBitAddressBefore;
            controlSettingsPropertyInfoDto.IsNoticeBitAddressAfter = controlSettingsProperty.IsNoticeBitAddressAfter;
            controlSettingsPropertyInfoDto.IsNoticeWordAddressBefore = controlSettingsProperty.IsNoticeWordAddressBefore;
            controlSettingsPropertyInfoDto.IsNoticeWordAddressAfter = controlSettingsProperty.IsNoticeWordAddressAfter;

            // The four notification addresses (before and after, bit and word) are each copied by
            // SaveAddressInfo into an AddressInfoDto, allocated only when missing.
            if (controlSettingsProperty.BeforeBitAddress != null)
            {
                if (controlSettingsPropertyInfoDto.BeforeBitAddress == null)
                {
                    controlSettingsPropertyInfoDto.BeforeBitAddress = new AddressInfoDto();
                }

                SaveAddressInfo(controlSettingsProperty.BeforeBitAddress, controlSettingsPropertyInfoDto.BeforeBitAddress);
            }

            if (controlSettingsProperty.BeforeWordAddress != null)
            {
                if (controlSettingsPropertyInfoDto.BeforeWordAddress == null)
                {
                    controlSettingsPropertyInfoDto.BeforeWordAddress = new AddressInfoDto();
                }

                // Before the word address is saved, its AddressType is set to Word on the source
                // object itself. Calling this method therefore changes the input model as well as
                // filling the DTO. The bit addresses get no such assignment and are passed on with
                // whatever type they already carry.
                controlSettingsProperty.BeforeWordAddress.AddressType = AddressType.Word;
                SaveAddressInfo(controlSettingsProperty.BeforeWordAddress, controlSettingsPropertyInfoDto.BeforeWordAddress);
            }

            if (controlSettingsProperty.AfterBitAddress != null)
            {
                if (controlSettingsPropertyInfoDto.AfterBitAddress == null)
                {
                    controlSettingsPropertyInfoDto.AfterBitAddress = new AddressInfoDto();
                }

                SaveAddressInfo(controlSettingsProperty.AfterBitAddress, controlSettingsPropertyInfoDto.AfterBitAddress);
            }

            if (controlSettingsProperty.AfterWordAddress != null)
            {
                if (controlSettingsPropertyInfoDto.AfterWordAddress == null)
                {
                    controlSettingsPropertyInfoDto.AfterWordAddress = new AddressInfoDto();
                }

                // Mirrors the before-word case: the input's after-word address is marked as Word
                // first, then copied.
                controlSettingsProperty.AfterWordAddress.AddressType = AddressType.Word;
                SaveAddressInfo(controlSettingsProperty.AfterWordAddress, controlSettingsPropertyInfoDto.AfterWordAddress);
            }

            // Both bit-notify actions go through the same converter, one for the before side and
            // one for the after side. The write values and pulse widths that follow are copied as
            // they stand.
            controlSettingsPropertyInfoDto.BitNotifyActionBefore = ConvertBitNotifyActionTypeToDto(controlSettingsProperty.BitNotifyActionBefore);
            controlSettingsPropertyInfoDto.BitNotifyActionAfter = ConvertBitNotifyActionTypeToDto(controlSettingsProperty.BitNotifyActionAfter);
            controlSettingsPropertyInfoDto.WriteValueBefore = controlSettingsProperty.WriteValueBefore;
            controlSettingsPropertyInfoDto.WriteValueAfter = controlSettingsProperty.WriteValueAfter;
            controlSettingsPropertyInfoDto.IsUseKeyboard = controlSettingsProperty.IsUseKeyboard;
            controlSettingsPropertyInfoDto.KeyId = controlSettingsProperty.KeyId;
            controlSettingsPropertyInfoDto.IsFocuseLoop = controlSettingsProperty.IsFocuseLoop;
            controlSettingsPropertyInfoDto.LoopValue = controlSettingsProperty.LoopValue;
            controlSettingsPropertyInfoDto.PulseWidthBefore = controlSettingsProperty.PulseWidthBefore;
            controlSettingsPropertyInfoDto.PulseWidthAfter = controlSettingsProperty.PulseWidthAfter;
            // The version is a constant, not read from the source, so every DTO returned here
            // carries 5 regardless of what the model held.
            controlSettingsPropertyInfoDto.Version = 5;

            return controlSettingsPropertyInfoDto;
        }
        
    }
}
