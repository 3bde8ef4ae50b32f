/*
 * Turns the dialog's front-end Model into a ControlSettingsPropertyInfoDto by copying each setting
 * through paired getter and setter helpers. Nested parts (visibility, operation message and the
 * four before/after bit and word addresses) are copied only when the Model holds them. In each
 * such case the DTO's matching part is reused, or created when absent, and then filled by a Save
 * helper. A fixed version number is stamped at the end. Separately, LoadComponentInfos rebuilds
 * ComponentInfos from a sequence of graphics by handing each one, along with the new list, to
 * TryApplyGraphicSettings.
 */
using FenviDor.View;
using System.Collections.Generic;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Address;
using FenviDor.GraphicsDesign;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    /// <summary>
    /// 控件属性修改界面ViewModel
    /// </summary>
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {
        /// <summary>
        /// 所有的模型的集合
        /// </summary>
        public List<IGraphic> ComponentInfos { get; set; }


        /// <summary>
        /// 把前端模型变成后端模型
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ControlSettingsPropertyInfoDto BuildControlSettingsDto()
        {
            // A fresh DTO is built on every call, so nothing from an earlier build carries over,
            // and every value written below comes from Model.
            var controlSetting = new ControlSettingsPropertyInfoDto();
            SetDtoIsEnabled(controlSetting, ReadIsEnabled(Model));
            SetDtoPlaySound(controlSetting, ReadPlaySound(Model));
            SetDtoAudioToPlay(controlSetting, GetAudioToPlay(Model));
            // The enable type and, further down, both bit notify actions pass through a DTO
            // conversion rather than being copied directly.
            SetEnableType(controlSetting, ConvertEnableTypeToDto(GetEnableType(Model)));
            SetIsShowDirtyMark(controlSetting, GetIsShowDirtyMark(Model));
            SetIsHideWhenNotMatch(controlSetting, GetIsHideWhenNotMatch(Model));
            SetIsDisableWhenNotMatch(controlSetting, GetIsDisableWhenNotMatch(Model));
            SetIsLostFocusForever(controlSetting, GetIsLostFocusForever(Model));
            SetIsLostFocusWhenNotMatch(controlSetting, GetIsLostFocusWhenNotMatch(Model));

            // When the Model's visibility info is null, this block is skipped and the DTO's
            // visibility member stays as the DTO constructor left it. The operation message and
            // address blocks below follow the same rule.
            if (GetVisibilityInfo2(Model) != null)
            {
                if (GetVisibilityInfo(controlSetting) == null)
                {
                    SetVisibilityInfo(controlSetting, new GraphicsVisibilityInfoDto());
                }
                SaveVisibilityInfo(GetVisibilityInfo2(Model), GetVisibilityInfo(controlSetting));
            }

            SetIsAutoPopupPasswordWindow(controlSetting, GetIsAutoPopupPasswordWindow(Model));
            SetMinPressTime(controlSetting, GetMinPressTime(Model));
            SetIsConfirmBeforeOperation(controlSetting, GetIsConfirmBeforeOperation(Model));
            SetWaitingTime(controlSetting, GetWaitingTime(Model));
            SetIsRecordOperation(controlSetting, GetIsRecordOperation(Model));

            // The operation message is a title setting, so it is filled into a TitleSettingInfoDto
            // by SaveTitleSetting rather than SaveAddressInfo.
            if (GetOperationMsg(Model) != null)
            {
                if (GetOperationMsgDto(controlSetting) == null)
                {
                    SetOperationMsg(controlSetting, new TitleSettingInfoDto());
                }
                SaveTitleSetting(GetOperationMsg(Model), GetOperationMsgDto(controlSetting));
            }

            SetMinInterval(controlSetting, GetMinInterval(Model));
            SetTriggerMacroBefore(controlSetting, GetTriggerMacroBefore(Model));
            SetTriggerMacroAfter(controlSetting, GetTriggerMacroAfter(Model));
            SetIsTriggerMacroBefore(controlSetting, ReadTriggerMacroBeforeFlag(Model));
            SetIsTriggerMacroAfter(controlSetting, ReadTriggerMacroAfterFlag(Model));
            SetIsNoticeBitAddressBefore(controlSetting, ReadNoticeBitBeforeFlag(Model));
            SetIsNoticeBitAddressAfter(controlSetting, ReadNoticeBitAfterFlag(Model));
            SetIsNoticeWordAddressBefore(controlSetting, ReadNoticeWordBeforeFlag(Model));
            SetIsNoticeWordAddressAfter(controlSetting, ReadNoticeWordAfterFlag(Model));

            if (GetBeforeBitAddress(Model) != null)
            {
                if (GetBeforeBitAddress2(controlSetting) == null)
                {
                    SetBeforeBitAddress(controlSetting, new AddressInfoDto());
                }
                SaveAddressInfo(GetBeforeBitAddress(Model), GetBeforeBitAddress2(controlSetting));
            }

            if (GetBeforeWordAddress2(Model) != null)
            {
                if (GetBeforeWordAddress(controlSetting) == null)
                {
                    SetBeforeWordAddress(controlSetting, new AddressInfoDto());
                }
                SetAddressType(GetBeforeWordAddress2(Model), AddressType.Word);
                SaveAddressInfo(GetBeforeWordAddress2(Model), GetBeforeWordAddress(controlSetting));
            }

            if (GetAfterBitAddress2(Model) != null)
            {
                if (GetAfterBitAddress(controlSetting) == null)
                {
                    SetAfterBitAddress(controlSetting, new AddressInfoDto());
                }
                SaveAddressInfo(GetAfterBitAddress2(Model), GetAfterBitAddress(controlSetting));
            }

            if (GetAfterWordAddress2(Model) != null)
            {
                if (GetAfterWordAddress(controlSetting) == null)
                {
                    SetAfterWordAddress(controlSetting, new AddressInfoDto());
                }
                SaveAddressInfo(GetAfterWordAddress2(Model), GetAfterWordAddress(controlSetting));
            }

            SetBitNotifyActionBefore(controlSetting, ConvertBitNotifyActionTypeToDto(GetBitNotifyActionBefore(Model)));
            SetBitNotifyActionAfter(controlSetting, ConvertBitNotifyActionTypeToDto(GetBitNotifyActionAfter(Model)));
            SetWriteValueBefore(controlSetting, GetWriteValueBefore(Model));
            SetWriteValueAfter(controlSetting, GetWriteValueAfter(Model));
            SetIsUseKeyboard(controlSetting, GetIsUseKeyboard(Model));
            SetKeyId(controlSetting, GetKeyId(Model));
            SetIsFocuseLoop(controlSetting, GetIsFocuseLoop(Model));
            SetLoopValue(controlSetting, GetLoopValue(Model));
            SetPulseWidthBefore(controlSetting, GetPulseWidthBefore(Model));
            SetPulseWidthAfter(controlSetting, GetPulseWidthAfter(Model));
            // Written last, as a constant that does not depend on Model.
            SetVersion(controlSetting, 5);

            return controlSetting;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadComponentInfos(IEnumerable<IGraphic> components)
        {
            // Each call replaces the list instead of appending, so repeated loads do not pile up.
            // An empty sequence leaves an empty list, and a null sequence throws when the foreach
            // starts.
            ComponentInfos = new List<IGraphic>();
            foreach (var c in components)
            {
                // The new list is passed along with each component, so TryApplyGraphicSettings
                // decides what ends up in ComponentInfos.
                TryApplyGraphicSettings(c, ComponentInfos);
            }
        }

        public Dictionary<string, string> IGraphic { get; set; }
    }
}
