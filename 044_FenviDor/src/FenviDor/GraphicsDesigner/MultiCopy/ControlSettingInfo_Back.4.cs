/*
 * Copies a control's interaction settings from this model into a ControlSettingsPropertyInfoDto,
 * finds the control-settings object held by a graphic, and exposes the nested setting objects
 * through the IControlSettingsPropertyModel interface. Save copies each scalar and flag straight
 * across and turns the enum-typed values into their DTO enums with ConvertToDtoEnum. It fills
 * nested DTOs only for nested models that are present, then stamps the version. GetViewModel needs
 * a current project and tests the graphic against a fixed chain of part types. On the first match
 * it stores that part's settings in ControlSettings and appends them to the caller's list.
 */
using System;
using System.Collections.Generic;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        /// <summary>
        /// Writes this model's state onto an existing DTO in place rather than building a new one,
        /// so a caller can pass a DTO that already holds nested objects and have them updated. A
        /// null DTO throws ArgumentNullException before any field is touched.
        /// </summary>
        public void Save(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
        {
            if (null == controlSettingsPropertyInfoDto)
                throw new ArgumentNullException("controlSettingsPropertyInfoDto");
            controlSettingsPropertyInfoDto.IsEnabled = this.IsEnabled;

            controlSettingsPropertyInfoDto.PlaySound = this.PlaySound;

            controlSettingsPropertyInfoDto.AudioToPlay = this.AudioToPlay;

            // EnableType and the two bit-notify actions are the only values in this method that go
            // through ConvertToDtoEnum; every other plain field is assigned as is.
            controlSettingsPropertyInfoDto.EnableType = this.EnableType.ConvertToDtoEnum();

            controlSettingsPropertyInfoDto.IsShowDirtyMark = this.IsShowDirtyMark;

            controlSettingsPropertyInfoDto.IsHideWhenNotMatch = this.IsHideWhenNotMatch;

            controlSettingsPropertyInfoDto.IsAutoPopupPasswordWindow = this.IsAutoPopupPasswordWindow;

            controlSettingsPropertyInfoDto.IsDisableWhenNotMatch = this.IsDisableWhenNotMatch;

            controlSettingsPropertyInfoDto.IsLostFocusWhenNotMatch = this.IsLostFocusWhenNotMatch;

            // MinPressTime, WaitingTime, MinInterval and the pulse widths are copied with no range
            // check, so whatever values the model holds reach the DTO unchanged.
            controlSettingsPropertyInfoDto.MinPressTime = this.MinPressTime;

            controlSettingsPropertyInfoDto.IsConfirmBeforeOperation = this.IsConfirmBeforeOperation;

            controlSettingsPropertyInfoDto.WaitingTime = this.WaitingTime;

            controlSettingsPropertyInfoDto.IsRecordOperation = this.IsRecordOperation;

            controlSettingsPropertyInfoDto.MinInterval = this.MinInterval;

            // The macro settings come in pairs for before and after the operation: the macro
            // itself and its Is... flag. Both halves are copied independently, so the DTO keeps a
            // macro value even when its flag is off.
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

            controlSettingsPropertyInfoDto.BitNotifyActionBefore = this.BitNotifyActionBefore.ConvertToDtoEnum();

            controlSettingsPropertyInfoDto.BitNotifyActionAfter = this.BitNotifyActionAfter.ConvertToDtoEnum();

            controlSettingsPropertyInfoDto.PulseWidthBefore = this.PulseWidthBefore;

            controlSettingsPropertyInfoDto.PulseWidthAfter = this.PulseWidthAfter;

            controlSettingsPropertyInfoDto.IsUseKeyboard = this.IsUseKeyboard;

            controlSettingsPropertyInfoDto.KeyId = this.KeyId;

            controlSettingsPropertyInfoDto.IsFocuseLoop = this.IsFocuseLoop;

            controlSettingsPropertyInfoDto.LoopValue = this.LoopValue;

            controlSettingsPropertyInfoDto.IsLostFocusForever = this.IsLostFocusForever;

            // Each nested block follows the same rule. If the model's nested object is null, the
            // DTO's matching member is left exactly as it was, not cleared. If it is present, the
            // DTO member is created only when missing and is then filled by the nested object's
            // own Save.
            if (null != VisibilityInfo)
            {
                if (null == controlSettingsPropertyInfoDto.VisibilityInfo)
                    controlSettingsPropertyInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
                VisibilityInfo.Save(controlSettingsPropertyInfoDto.VisibilityInfo);
            }
            if (null != OperationMsg)
            {
                if (null == controlSettingsPropertyInfoDto.OperationMsg)
                    controlSettingsPropertyInfoDto.OperationMsg = new TitleSettingInfoDto();
                OperationMsg.Save(controlSettingsPropertyInfoDto.OperationMsg);
            }
            // The four address blocks all use AddressInfoDto, one for each combination of
            // before/after and bit/word. Each is saved independently of the others.
            if (null != BeforeBitAddress)
            {
                if (null == controlSettingsPropertyInfoDto.BeforeBitAddress)
                    controlSettingsPropertyInfoDto.BeforeBitAddress = new AddressInfoDto();
                BeforeBitAddress.Save(controlSettingsPropertyInfoDto.BeforeBitAddress);
            }
            if (null != BeforeWordAddress)
            {
                if (null == controlSettingsPropertyInfoDto.BeforeWordAddress)
                    controlSettingsPropertyInfoDto.BeforeWordAddress = new AddressInfoDto();
                BeforeWordAddress.Save(controlSettingsPropertyInfoDto.BeforeWordAddress);
            }
            if (null != AfterBitAddress)
            {
                if (null == controlSettingsPropertyInfoDto.AfterBitAddress)
                    controlSettingsPropertyInfoDto.AfterBitAddress = new AddressInfoDto();
                AfterBitAddress.Save(controlSettingsPropertyInfoDto.AfterBitAddress);
            }
            if (null != AfterWordAddress)
            {
                if (null == controlSettingsPropertyInfoDto.AfterWordAddress)
                    controlSettingsPropertyInfoDto.AfterWordAddress = new AddressInfoDto();
                AfterWordAddress.Save(controlSettingsPropertyInfoDto.AfterWordAddress);
            }
            // Set last and unconditionally, so every DTO leaving Save carries version 5 whatever
            // it held before, even when all the nested blocks above were skipped.
            controlSettingsPropertyInfoDto.Version = 5;
        }

        /// <summary>
        /// Returns true and adds one entry to ValuePairs when the graphic is one of the ten listed
        /// part types. Otherwise it returns false and leaves both ValuePairs and ControlSettings
        /// untouched. A null graphic fails every cast and so also yields false. ValuePairs must be
        /// non-null when a match occurs, or Add throws NullReferenceException.
        /// </summary>
        public bool GetViewModel(IGraphic graphic, List<ControlSettingsPropertyInfo> ValuePairs)
        {
            var result = true;
            // Checked before the graphic is looked at, so with no current project the method
            // throws even for a graphic it would otherwise reject.
            if (HmiServices.ProjectService.CurrentProject == null)
                throw new ArgumentNullException("project");
            // Each part type exposes its settings under a different member name, which is why the
            // types are tested one by one. The as casts run in this order and the first success
            // wins. If one listed type derived from another, the earlier test in the chain would
            // take the graphic.
            var numericCharInfo = graphic as NumericCharInfo;
            if (numericCharInfo != null)
            {
                // ControlSettings is reassigned on this instance and the same value is then
                // appended. Repeated calls therefore leave the last match in ControlSettings,
                // while the list collects every match.
                ControlSettings = numericCharInfo.ControlSettingProperty;
                ValuePairs.Add(ControlSettings);
            }
            else
            {
                var sliderInfo = graphic as SliderInfo;
                if (sliderInfo != null)
                {
                    ControlSettings = sliderInfo.ControlSettingInfo;
                    ValuePairs.Add(ControlSettings);
                }
                else
                {
                    var slidingInfo = graphic as SlidingInfo;
                    if (slidingInfo != null)
                    {
                        ControlSettings = slidingInfo.ControlSettings;
                        ValuePairs.Add(ControlSettings);
                    }
                    else
                    {
                        var singleSelectorInfo = graphic as SingleSelectorInfo;
                        if (singleSelectorInfo != null)
                        {
                            ControlSettings = singleSelectorInfo.ControlSettingsProperty;
                            ValuePairs.Add(ControlSettings);
                        }
                        else
                        {
                            var switchChangeInfo = graphic as SwitchChangeInfo;
                            if (switchChangeInfo != null)
                            {
                                ControlSettings = switchChangeInfo.ControlSettingsProperty;
                                ValuePairs.Add(ControlSettings);
                            }
                            else
                            {
                                var switchInfo = graphic as SwitchInfo;
                                if (switchInfo != null)
                                {
                                    ControlSettings = switchInfo.ControlSettingsProperty;
                                    ValuePairs.Add(ControlSettings);
                                }
                                else
                                {
                                    var windowSelectorInfo = graphic as WindowSelectorInfo;
                                    if (windowSelectorInfo != null)
                                    {
                                        ControlSettings = windowSelectorInfo.ControlSettingsProperty;
                                        ValuePairs.Add(ControlSettings);
                                    }
                                    else
                                    {
                                        // Table and recipe display parts are checked after the
                                        // switch, selector and slider parts. Only the member name
                                        // read differs between branches; the work done is the
                                        // same.
                                        var tableInfo = graphic as TableInfo;
                                        if (tableInfo != null)
                                        {
                                            ControlSettings = tableInfo.ControlSettingInfo;
                                            ValuePairs.Add(ControlSettings);
                                        }
                                        else
                                        {
                                            var mediaPlayerInfo = graphic as MediaPlayerInfo;
                                            if (mediaPlayerInfo != null)
                                            {
                                                ControlSettings =
                                                    mediaPlayerInfo.ControlSettingsProperty;
                                                ValuePairs.Add(ControlSettings);
                                            }
                                            else
                                            {
                                                var recipeDisplayInfo = graphic as RecipeDisplayInfo;
                                                if (recipeDisplayInfo != null)
                                                {
                                                    ControlSettings =
                                                        recipeDisplayInfo.ControlSettings;
                                                    ValuePairs.Add(ControlSettings);
                                                }
                                                else
                                                {
                                                    // Reached only when none of the ten casts succeeded.
                                                    // No exception is raised, so callers must check the
                                                    // return value to tell an unsupported graphic from a
                                                    // handled one.
                                                    result = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// These explicit implementations return the concrete nested objects typed as the
        /// interface. Code working through IControlSettingsPropertyModel therefore sees the same
        /// instances this class holds, and a null member comes back as null.
        /// </summary>
        IGraphicsVisibilityModel IControlSettingsPropertyModel.VisibilityInfo
        {
            get { return VisibilityInfo; }
        }

        ITitleSettingModel IControlSettingsPropertyModel.OperationMsg
        {
            get { return OperationMsg; }
        }

        /// <summary>
        /// The four address properties map one to one onto the members that Save copies into the
        /// DTO's BeforeBitAddress, BeforeWordAddress, AfterBitAddress and AfterWordAddress.
        /// </summary>
        IWritableAddress IControlSettingsPropertyModel.BeforeBitAddress
        {
            get { return BeforeBitAddress; }
        }

        IWritableAddress IControlSettingsPropertyModel.BeforeWordAddress
        {
            get { return BeforeWordAddress; }
        }

        IWritableAddress IControlSettingsPropertyModel.AfterBitAddress
        {
            get { return AfterBitAddress; }
        }

        IWritableAddress IControlSettingsPropertyModel.AfterWordAddress
        {
            get { return AfterWordAddress; }
        }
    }
}
