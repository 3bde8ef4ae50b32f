/*
 * Copies a control's interaction settings into a data-transfer object for saving, finds a
 * graphic's control-settings object by testing it against a fixed set of part types, and exposes
 * its nested setting objects through the IControlSettingsPropertyModel interface. Save copies
 * flags and numbers directly, converts the enable type and the bit-notify actions through helper
 * methods, and for each nested object (visibility, operation message and the four before/after
 * addresses) creates the matching DTO child when it is missing and then hands it to that object's
 * own Save. GetViewModel needs a current project, stores the matched settings in ControlSettings
 * and appends them to the caller's list. The explicit interface members cast the stored objects to
 * the interface types.
 */
using System;
using System.Collections.Generic;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using Torvoto.Obdetor.Serialization;
using FenviDor.Model;
using FenviDor.Models.HMI;
using Csla;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.Services;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// 控制设置对象
    /// </summary>
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        /// <summary>
        /// Writes this object's state into an existing DTO that the caller owns, filling it in
        /// place rather than returning a new one.
        /// </summary>
        public void Save(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
        {
            // A null target is rejected before any field is written, so the DTO is never left
            // half-filled for that reason.
            if (controlSettingsPropertyInfoDto == null)
            {
                throw new ArgumentNullException("controlSettingsPropertyInfoDto");
            }

            // Plain values are copied as they are; enum-typed values go through converters because
            // the DTO uses its own types.
            controlSettingsPropertyInfoDto.IsEnabled = this.IsEnabled;
            controlSettingsPropertyInfoDto.EnableType = ConvertEnableTypeToDto(this.EnableType);
            controlSettingsPropertyInfoDto.PlaySound = this.PlaySound;
            controlSettingsPropertyInfoDto.AudioToPlay = this.AudioToPlay;
            // Nested settings are saved only when present here; if VisibilityInfo is null,
            // whatever the DTO already holds for it stays unchanged rather than being cleared.
            if (this.VisibilityInfo != null)
            {
                // An existing DTO child is reused and overwritten, and a new one is made only when
                // the slot is empty.
                if (controlSettingsPropertyInfoDto.VisibilityInfo == null)
                {
                    controlSettingsPropertyInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
                }
                this.VisibilityInfo.Save(controlSettingsPropertyInfoDto.VisibilityInfo);
            }
            controlSettingsPropertyInfoDto.IsShowDirtyMark = this.IsShowDirtyMark;
            controlSettingsPropertyInfoDto.IsHideWhenNotMatch = this.IsHideWhenNotMatch;
            controlSettingsPropertyInfoDto.IsAutoPopupPasswordWindow = this.IsAutoPopupPasswordWindow;
            controlSettingsPropertyInfoDto.IsDisableWhenNotMatch = this.IsDisableWhenNotMatch;
            controlSettingsPropertyInfoDto.IsLostFocusWhenNotMatch = this.IsLostFocusWhenNotMatch;
            controlSettingsPropertyInfoDto.MinPressTime = this.MinPressTime;
            controlSettingsPropertyInfoDto.IsConfirmBeforeOperation = this.IsConfirmBeforeOperation;
            controlSettingsPropertyInfoDto.WaitingTime = this.WaitingTime;
            controlSettingsPropertyInfoDto.IsRecordOperation = this.IsRecordOperation;
            controlSettingsPropertyInfoDto.MinInterval = this.MinInterval;
            controlSettingsPropertyInfoDto.TriggerMacroBefore = this.TriggerMacroBefore;
            controlSettingsPropertyInfoDto.TriggerMacroAfter = this.TriggerMacroAfter;
            controlSettingsPropertyInfoDto.IsTriggerMacroBefore = this.IsTriggerMacroBefore;
            controlSettingsPropertyInfoDto.IsTriggerMacroAfter = this.IsTriggerMacroAfter;
            controlSettingsPropertyInfoDto.IsNoticeBitAddressBefore = this.IsNoticeBitAddressBefore;
            controlSettingsPropertyInfoDto.IsNoticeBitAddressAfter = this.IsNoticeBitAddressAfter;
            controlSettingsPropertyInfoDto.IsNoticeWordAddressBefore = this.IsNoticeWordAddressBefore;
            controlSettingsPropertyInfoDto.IsNoticeWordAddressAfter = this.IsNoticeWordAddressAfter;
            controlSettingsPropertyInfoDto.WriteValueBefore = this.WriteValueBefore;
            controlSettingsPropertyInfoDto.WriteValueAfter = this.WriteValueAfter;
            // The before and after actions are converted separately by the same helper, so both
            // sides use one mapping.
            controlSettingsPropertyInfoDto.BitNotifyActionBefore = ToBitNotifyActionTypeDto(this.BitNotifyActionBefore);
            controlSettingsPropertyInfoDto.BitNotifyActionAfter = ToBitNotifyActionTypeDto(this.BitNotifyActionAfter);
            controlSettingsPropertyInfoDto.PulseWidthBefore = this.PulseWidthBefore;
            controlSettingsPropertyInfoDto.PulseWidthAfter = this.PulseWidthAfter;
            controlSettingsPropertyInfoDto.IsUseKeyboard = this.IsUseKeyboard;
            controlSettingsPropertyInfoDto.KeyId = this.KeyId;
            controlSettingsPropertyInfoDto.IsFocuseLoop = this.IsFocuseLoop;
            controlSettingsPropertyInfoDto.LoopValue = this.LoopValue;
            controlSettingsPropertyInfoDto.IsLostFocusForever = this.IsLostFocusForever;
            // The operation message follows the same pattern: create the DTO child if needed, then
            // delegate to the message's own Save.
            if (this.OperationMsg != null)
            {
                if (controlSettingsPropertyInfoDto.OperationMsg == null)
                {
                    controlSettingsPropertyInfoDto.OperationMsg = new TitleSettingInfoDto();
                }
                this.OperationMsg.Save(controlSettingsPropertyInfoDto.OperationMsg);
            }
            // The four addresses (bit and word, before and after) are handled independently, so
            // any mix of set and unset addresses is saved without affecting the others.
            if (this.BeforeBitAddress != null)
            {
                if (controlSettingsPropertyInfoDto.BeforeBitAddress == null)
                {
                    controlSettingsPropertyInfoDto.BeforeBitAddress = new AddressInfoDto();
                }
                this.BeforeBitAddress.Save(controlSettingsPropertyInfoDto.BeforeBitAddress);
            }
            if (this.BeforeWordAddress != null)
            {
                if (controlSettingsPropertyInfoDto.BeforeWordAddress == null)
                {
                    controlSettingsPropertyInfoDto.BeforeWordAddress = new AddressInfoDto();
                }
                this.BeforeWordAddress.Save(controlSettingsPropertyInfoDto.BeforeWordAddress);
            }

            if (this.AfterBitAddress != null)
            {
                if (controlSettingsPropertyInfoDto.AfterBitAddress == null)
                {
                    controlSettingsPropertyInfoDto.AfterBitAddress = new AddressInfoDto();
                }
                this.AfterBitAddress.Save(controlSettingsPropertyInfoDto.AfterBitAddress);
            }

            if (this.AfterWordAddress != null)
            {
                if (controlSettingsPropertyInfoDto.AfterWordAddress == null)
                {
                    controlSettingsPropertyInfoDto.AfterWordAddress = new AddressInfoDto();
                }
                this.AfterWordAddress.Save(controlSettingsPropertyInfoDto.AfterWordAddress);
            }
            // The format version is written last and is set to 5 on every call that gets past the
            // null check.
            controlSettingsPropertyInfoDto.Version = 5;
        }

        /// <summary>
        /// Finds the control-settings object belonging to a graphic, stores it in ControlSettings
        /// and appends it to ValuePairs; returns true when the graphic is one of the handled types
        /// and false otherwise, in which case the list is not changed.
        /// </summary>
        public bool GetViewModel(IGraphic graphic, List<ControlSettingsPropertyInfo> ValuePairs)
        {
            var valueResult = true;

            // The check runs before the graphic is examined, so a missing current project throws
            // even for graphic types that are not handled.
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                throw new ArgumentNullException("project");
            }

            // A numeric char graphic is tested before all others and handled in the else branch
            // below.
            var p = graphic as NumericCharInfo;

            if (p == null)
            {
                // The remaining types are tried in a fixed order and the first match wins; a null
                // graphic matches none of them and ends with false.
                var graphicsInfo = graphic as SliderInfo;
                if (graphicsInfo != null)
                {
                    // Slider and table graphics expose their settings as ControlSettingInfo, while
                    // the other types use ControlSettingsProperty or ControlSettings.
                    ControlSettings = graphicsInfo.ControlSettingInfo;
                    ValuePairs.Add(ControlSettings);
                    // Each matched branch returns at once so that no later type test runs.
                    return valueResult;
                }
                var slidingInfo = graphic as SlidingInfo;
                if (slidingInfo != null)
                {
                    ControlSettings = slidingInfo.ControlSettings;
                    ValuePairs.Add(ControlSettings);
                    return valueResult;
                }
                var singleSelectorInfo = graphic as SingleSelectorInfo;
                if (singleSelectorInfo != null)
                {
                    ControlSettings = singleSelectorInfo.ControlSettingsProperty;
                    ValuePairs.Add(ControlSettings);
                    return valueResult;
                }
                var switchChangeInfo = graphic as SwitchChangeInfo;
                if (switchChangeInfo != null)
                {
                    ControlSettings = switchChangeInfo.ControlSettingsProperty;
                    ValuePairs.Add(ControlSettings);
                    return valueResult;
                }
                var switchInfo = graphic as SwitchInfo;
                if (switchInfo != null)
                {
                    ControlSettings = switchInfo.ControlSettingsProperty;
                    ValuePairs.Add(ControlSettings);
                    return valueResult;
                }
                var windowSelectorInfo = graphic as WindowSelectorInfo;
                if (windowSelectorInfo != null)
                {
                    ControlSettings = windowSelectorInfo.ControlSettingsProperty;
                    ValuePairs.Add(ControlSettings);
                    return valueResult;
                }
                var graphicsInfo1 = graphic as TableInfo;
                if (graphicsInfo1 != null)
                {
                    ControlSettings = graphicsInfo1.ControlSettingInfo;
                    ValuePairs.Add(ControlSettings);
                    return valueResult;
                }
                var mediaPlayerInfo = graphic as MediaPlayerInfo;
                if (mediaPlayerInfo != null)
                {
                    ControlSettings = mediaPlayerInfo.ControlSettingsProperty;
                    ValuePairs.Add(ControlSettings);
                    return valueResult;
                }
                // The recipe display is the last type tried; it does not return early but reaches
                // the shared return with valueResult still true.
                var listInfo = graphic as RecipeDisplayInfo;
                if (listInfo != null)
                {
                    ControlSettings = listInfo.ControlSettings;
                    ValuePairs.Add(ControlSettings);
                }
                else
                {
                    // Reached only when the graphic matched none of the handled types, for example
                    // a null or unrelated graphic; ControlSettings and the list are left
                    // unchanged.
                    valueResult = false;
                }
            }
            else
            {
                // 单独处理数字轮盘传值跳点
                ControlSettings = p.ControlSettingProperty;
                // ValuePairs must not be null whenever a type matches, because Add is called on it
                // without a check.
                ValuePairs.Add(ControlSettings);
            }
            // True unless the graphic matched no handled type.
            return valueResult;
        }

        #region IControlSettingsPropertyModel Members


        /// <summary>
        /// Each explicit member casts the stored object to the interface type; a null value passes
        /// through as null, while an object that does not implement the interface throws
        /// InvalidCastException when the member is read.
        /// </summary>
        IGraphicsVisibilityModel IControlSettingsPropertyModel.VisibilityInfo
        {
            get { return (IGraphicsVisibilityModel)this.VisibilityInfo; }
        }

        ITitleSettingModel IControlSettingsPropertyModel.OperationMsg
        {
            get { return (ITitleSettingModel)this.OperationMsg; }
        }

        /// <summary>
        /// The four address members look the same but map to different fields, so Before/After and
        /// Bit/Word must stay paired with the matching property.
        /// </summary>
        IWritableAddress IControlSettingsPropertyModel.BeforeBitAddress
        {
            get { return (IWritableAddress)this.BeforeBitAddress; }
        }

        IWritableAddress IControlSettingsPropertyModel.BeforeWordAddress
        {
            get { return (IWritableAddress)this.BeforeWordAddress; }
        }

        IWritableAddress IControlSettingsPropertyModel.AfterBitAddress
        {
            get { return (IWritableAddress)this.AfterBitAddress; }
        }

        IWritableAddress IControlSettingsPropertyModel.AfterWordAddress
        {
            get { return (IWritableAddress)this.AfterWordAddress; }
        }

        #endregion
    }
}
