/*
 * Builds a settings DTO from the dialog's model, and rebuilds the list of component graphics bound
 * to these settings. BuildSettingsDto copies each setting from this.Model onto a new
 * ControlSettingsPropertyInfoDto through paired getter and setter helpers. Nested objects
 * (visibility, operation message and the before and after bit and word addresses) are copied only
 * when the model holds one. When the DTO has no nested object yet, an empty one is created and
 * then filled. SetComponentInfos starts ComponentInfos over as a new list and lets
 * TryBindGraphicSettings decide, for each graphic, what goes into it.
 */
using System.Collections.Generic;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {

        /// <summary>
        /// Returns a new DTO on every call and fills it in a fixed order: plain values first, then
        /// each nested object in its own null-guarded block. It does not read back any earlier DTO.
        /// </summary>
        private ControlSettingsPropertyInfoDto BuildSettingsDto()
        {
            var controlSettingsPropertyInfoDto = new ControlSettingsPropertyInfoDto();
            // Plain values go across one-to-one. Enum-typed settings go through a To...Dto
            // converter first, as EnableType does here.
            SetDtoEnabled(controlSettingsPropertyInfoDto, GetEnabledState(this.Model));
            SetDtoPlaySound(controlSettingsPropertyInfoDto, GetPlaySound(this.Model));
            SetAudioToPlay(controlSettingsPropertyInfoDto, GetAudioToPlay(this.Model));
            SetEnableType(controlSettingsPropertyInfoDto, ToEnableTypeDto(GetEnableType(this.Model)));
            SetIsShowDirtyMark(controlSettingsPropertyInfoDto, GetIsShowDirtyMark(this.Model));
            SetIsHideWhenNotMatch(controlSettingsPropertyInfoDto, GetIsHideWhenNotMatch(this.Model));
            SetIsDisableWhenNotMatch(controlSettingsPropertyInfoDto, GetIsDisableWhenNotMatch(this.Model));
            SetIsLostFocusForever(controlSettingsPropertyInfoDto, GetIsLostFocusForever(this.Model));
            SetIsLostFocusWhenNotMatch(controlSettingsPropertyInfoDto, GetIsLostFocusWhenNotMatch(this.Model));

            // When the model's visibility info is null, this block is skipped and the DTO keeps
            // whatever visibility value it was built with. Otherwise the DTO gets its own
            // container before SaveVisibilityInfo writes into it, so the save always has a target.
            if (GetVisibilityInfo2(this.Model) != null)
            {
                if (GetVisibilityInfo(controlSettingsPropertyInfoDto) == null)
                {
                    SetVisibilityInfo(controlSettingsPropertyInfoDto, new GraphicsVisibilityInfoDto());
                }
                SaveVisibilityInfo(GetVisibilityInfo2(this.Model), GetVisibilityInfo(controlSettingsPropertyInfoDto));
            }

            SetIsAutoPopupPasswordWindow(controlSettingsPropertyInfoDto, GetIsAutoPopupPasswordWindow(this.Model));
            SetMinPressTime2(controlSettingsPropertyInfoDto, GetMinPressTime2(this.Model));
            SetIsConfirmBeforeOperation(controlSettingsPropertyInfoDto, GetIsConfirmBeforeOperation(this.Model));
            SetWaitingTime(controlSettingsPropertyInfoDto, GetWaitingTime(this.Model));
            SetIsRecordOperation(controlSettingsPropertyInfoDto, GetIsRecordOperation(this.Model));

            // Uses the same create-if-missing-then-save pattern as the visibility block, here for
            // the operation message title settings.
            if (GetOperationMsg(this.Model) != null)
            {
                if (GetOperationMsgDto(controlSettingsPropertyInfoDto) == null)
                {
                    SetOperationMsg(controlSettingsPropertyInfoDto, new FenviDor.Models.HMI.TitleSettingInfoDto());
                }
                SaveTitleSetting(GetOperationMsg(this.Model), GetOperationMsgDto(controlSettingsPropertyInfoDto));
            }

            SetMinInterval2(controlSettingsPropertyInfoDto, GetMinInterval(this.Model));
            SetTriggerMacroBefore(controlSettingsPropertyInfoDto, GetTriggerMacroBefore(this.Model));
            SetTriggerMacroAfter(controlSettingsPropertyInfoDto, GetTriggerMacroAfter(this.Model));
            SetIsTriggerMacroBefore(controlSettingsPropertyInfoDto, GetTriggerMacroBeforeFlag(this.Model));
            SetIsTriggerMacroAfter(controlSettingsPropertyInfoDto, GetTriggerMacroAfterFlag(this.Model));
            SetIsNoticeBitAddressBefore(controlSettingsPropertyInfoDto, GetNoticeBitAddressBefore(this.Model));
            SetIsNoticeBitAddressAfter(controlSettingsPropertyInfoDto, GetNoticeBitAddressAfter(this.Model));
            SetIsNoticeWordAddressBefore(controlSettingsPropertyInfoDto, GetNoticeWordAddressBefore2(this.Model));
            SetIsNoticeWordAddressAfter(controlSettingsPropertyInfoDto, GetNoticeWordAddressAfter2(this.Model));

            // Four address blocks follow: bit before, word before, bit after and word after. Each
            // one copies the model's address into a DTO AddressInfoDto only when the model has
            // that address.
            if (GetBeforeBitAddress(this.Model) != null)
            {
                if (GetBeforeBitAddress2(controlSettingsPropertyInfoDto) == null)
                {
                    SetBeforeBitAddress(controlSettingsPropertyInfoDto, new FenviDor.Models.HMI.AddressInfoDto());
                }
                SaveAddressInfo(GetBeforeBitAddress(this.Model), GetBeforeBitAddress2(controlSettingsPropertyInfoDto));
            }

            if (GetBeforeWordAddress(this.Model) != null)
            {
                if (GetBeforeWordAddress2(controlSettingsPropertyInfoDto) == null)
                {
                    SetBeforeWordAddress(controlSettingsPropertyInfoDto, new FenviDor.Models.HMI.AddressInfoDto());
                }
                // Before it is saved, the model's before-word address has its type set to
                // AddressType.Word. This changes the model itself as a side effect of building the
                // DTO. Of the four blocks, only this one sets a type.
                SetAddressInfoType(GetBeforeWordAddress(this.Model), AddressType.Word);
                SaveAddressInfo(GetBeforeWordAddress(this.Model), GetBeforeWordAddress2(controlSettingsPropertyInfoDto));
            }

            if (GetAfterBitAddress2(this.Model) != null)
            {
                if (GetAfterBitAddress(controlSettingsPropertyInfoDto) == null)
                {
                    SetAfterBitAddress(controlSettingsPropertyInfoDto, new FenviDor.Models.HMI.AddressInfoDto());
                }
                SaveAddressInfo(GetAfterBitAddress2(this.Model), GetAfterBitAddress(controlSettingsPropertyInfoDto));
            }

            if (GetAfterWordAddress(this.Model) != null)
            {
                if (GetAfterWordAddress2(controlSettingsPropertyInfoDto) == null)
                {
                    SetAfterWordAddress(controlSettingsPropertyInfoDto, new FenviDor.Models.HMI.AddressInfoDto());
                }
                SaveAddressInfo(GetAfterWordAddress(this.Model), GetAfterWordAddress2(controlSettingsPropertyInfoDto));
            }

            // The bit notify actions are converted to their DTO form in the same way as
            // EnableType. The write values, keyboard, focus-loop and pulse-width settings after
            // them are copied unchanged.
            SetBitNotifyActionBefore(controlSettingsPropertyInfoDto, ToBitNotifyActionDto(GetBitNotifyActionBefore2(this.Model)));
            SetBitNotifyActionAfter(controlSettingsPropertyInfoDto, ToBitNotifyActionDto(GetBitNotifyActionAfter2(this.Model)));
            SetWriteValueBefore(controlSettingsPropertyInfoDto, GetWriteValueBefore2(this.Model));
            SetWriteValueAfter(controlSettingsPropertyInfoDto, GetWriteValueAfter2(this.Model));
            SetIsUseKeyboard(controlSettingsPropertyInfoDto, GetIsUseKeyboard(this.Model));
            SetKeyId2(controlSettingsPropertyInfoDto, GetKeyId2(this.Model));
            SetIsFocusLoop(controlSettingsPropertyInfoDto, GetIsFocusLoop(this.Model));
            SetLoopValue(controlSettingsPropertyInfoDto, GetLoopValue(this.Model));
            SetPulseWidthBefore(controlSettingsPropertyInfoDto, GetPulseWidthBefore2(this.Model));
            SetPulseWidthAfter(controlSettingsPropertyInfoDto, GetPulseWidthAfter2(this.Model));
            // Every DTO built here is stamped with version 5, whatever the model holds.
            SetVersion(controlSettingsPropertyInfoDto, 5);
            return controlSettingsPropertyInfoDto;
        }

        /// <summary>
        /// Fills ComponentInfos from the given graphics. The filling is done by
        /// TryBindGraphicSettings, which receives the shared list for each graphic.
        /// </summary>
        private void SetComponentInfos(IEnumerable<IGraphic> graphics)
        {
            // Replaces the previous list rather than clearing it, so earlier entries are dropped.
            // An empty graphics sequence leaves ComponentInfos as an empty list.
            ComponentInfos = new List<IGraphic>();
            foreach (IGraphic graphic in graphics)
            {
                // Each graphic is passed together with the same list. Whether a graphic is added,
                // and in what form, is decided inside TryBindGraphicSettings.
                TryBindGraphicSettings(graphic, ComponentInfos);
            }
        }
    }
}
