/*
 * Loads the property panel's control-settings model from a single selected graphic.
 * TryBindGraphicSettings checks the graphic against a fixed sequence of part types, and the first
 * cast that succeeds decides the branch. For a NumericCharInfo, it builds a new
 * ControlSettingsPropertyInfoDto from the part's ControlSettingsData and passes it to
 * ControlSettingsPropertyInfo.FetchAsChild. For the other recognised types, it takes the settings
 * object the part already exposes. Every match assigns Model, writes four Visibility name strings
 * onto it, appends the graphic to the caller's list and returns true. A current project must be
 * open; otherwise the method throws before any type test.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi;
using FenviDor.Components.Parts;
using Caliburn.Micro;
using FenviDor.View;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using System.Windows;
using FenviDor.GraphicsDesign;
using System.Windows.Controls;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Components;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.RecipePart;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    /// <summary>
    /// 属性面板中属性设置ViewModel。
    /// </summary>
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {

        #region 方法

        /// <summary>
        /// Returns true only when the graphic matches one of the tested types, and only then is it
        /// appended to graphiceses. A graphic that matches none of them leaves both Model and the
        /// list unchanged. Because each branch returns as soon as it matches, the order of the
        /// casts decides which branch handles the graphic.
        /// </summary>
        private bool TryBindGraphicSettings(IGraphic iGraphic, List<IGraphic> graphiceses)
        {
            // result stays true in every branch that matches; it becomes false only after all the
            // casts have failed.
            var result = true;
            // The project check runs before any type test, so even an unrecognised graphic throws
            // ArgumentNullException (parameter name "project") when no project is loaded.
            if (null == HmiServices.ProjectService.CurrentProject)
                throw new ArgumentNullException("project");


            // The as-cast yields null for any other type, which sends control on to the SliderInfo
            // test further down.
            NumericCharInfo numericChar = iGraphic as NumericCharInfo;
            if (numericChar != null)
            {
                // controlSetting and its nested EnableControlSettings, SafetySettings,
                // WrittenBeforeAction and WrittenAfterAction are dereferenced without null checks,
                // so a null anywhere in that chain throws NullReferenceException.
                var controlSetting = numericChar.ControlSettingsData;
                // A new DTO is built on every call and filled field by field from the part's data.
                // Fields that no step below assigns keep the DTO's defaults.
                var controlSettingPropertyInfo = new ControlSettingsPropertyInfoDto();
                // Each EffectiveType (Always, Condition) is copied to the EnableType of the same name; any other leaves it at its DTO
                // default.
                switch (controlSetting.EnableControlSettings.ConditionControl.EffectiveType)
                {
                    case EffectiveType.Always:
                        controlSettingPropertyInfo.EnableType = Components.Parts.ControlSettingsEnableTypeDto.Always;
                        break;
                    case EffectiveType.Condition:
                        controlSettingPropertyInfo.EnableType = Components.Parts.ControlSettingsEnableTypeDto.Condition;
                        break;
                }

                //失效操作
                controlSettingPropertyInfo.IsShowDirtyMark = false;
                controlSettingPropertyInfo.IsHideWhenNotMatch = false;
                controlSettingPropertyInfo.IsShowDirtyMark = false;
                // Each known InvalidOperationType sets exactly one flag to true. For example,
                // Hidden sets IsHideWhenNotMatch to true, while IsShowDirtyMark stays false from
                // the resets above. IsNormalDisplay and IsDisableWhenNotMatch are not reset here,
                // so they keep their DTO defaults unless their own case runs.
                switch (controlSetting.EnableControlSettings.InvalidOperationType)
                {
                    case InvalidOperationType.None:
                        controlSettingPropertyInfo.IsNormalDisplay = true;
                        break;
                    case InvalidOperationType.Hidden:
                        controlSettingPropertyInfo.IsHideWhenNotMatch = true;
                        break;
                    case InvalidOperationType.ShowInvalidMark:
                        controlSettingPropertyInfo.IsShowDirtyMark = true;
                        break;
                    case InvalidOperationType.Disable:
                        controlSettingPropertyInfo.IsDisableWhenNotMatch = true;
                        break;
                }

                // The visibility info and its condition list are always created, even when
                // EffectiveCondition is null. Later code therefore sees an empty list rather than
                // a null one.
                controlSettingPropertyInfo.VisibilityInfo = new Components.Graphicses.GraphicsVisibilityInfoDto();
                controlSettingPropertyInfo.VisibilityInfo.ConditionCollection = new List<GraphicsVisibilityConditionInfoDto>();
                if (controlSetting.EnableControlSettings.ConditionControl.EffectiveCondition != null)
                {
                    // These three flags are only ever set to true, never to false. When a source
                    // flag is false, the DTO flag keeps its default.
                    if (controlSetting.EnableControlSettings.ConditionControl.EffectiveCondition.IsUserLevel)
                    {
                        controlSettingPropertyInfo.VisibilityInfo.IsControlUserLevel = true;
                    }
                    if (controlSetting.EnableControlSettings.ConditionControl.EffectiveCondition.IsUserPermission)
                    {
                        controlSettingPropertyInfo.VisibilityInfo.IsControlUserPermission = true;
                    }
                    if (controlSetting.EnableControlSettings.ConditionControl.EffectiveCondition.IsLogicControl)
                    {
                        controlSettingPropertyInfo.VisibilityInfo.IsControlLogic = true;
                    }

                    // MinEnableLevel is converted with Convert.ToInt32 and keeps its default when
                    // there is no user-level condition.
                    if (controlSetting.EnableControlSettings.ConditionControl.EffectiveCondition.UserLevelCondition != null)
                    {
                        controlSettingPropertyInfo.VisibilityInfo.MinEnableLevel = Convert.ToInt32(controlSetting.EnableControlSettings.ConditionControl.EffectiveCondition.UserLevelCondition.MinLevel);
                    }
                    // A missing permission condition is mapped explicitly to permission 0, whereas
                    // a missing level condition above leaves the level untouched.
                    if (controlSetting.EnableControlSettings.ConditionControl.EffectiveCondition.UserPermissionCondition == null)
                    {
                        controlSettingPropertyInfo.VisibilityInfo.SelectedPermission = 0;
                    }
                    else
                    {
                        controlSettingPropertyInfo.VisibilityInfo.SelectedPermission = Convert.ToInt32(controlSetting.EnableControlSettings.ConditionControl.EffectiveCondition.UserPermissionCondition.PermissionId);
                    }
                    if (controlSetting.EnableControlSettings.ConditionControl.EffectiveCondition.LogicControlCondition != null)
                    {
                        // One condition DTO is added per LogicConditionItems entry, in the same
                        // order. The loop assumes LogicConditionItems itself is non-null whenever
                        // LogicControlCondition is present.
                        foreach (LogicConditionItemData logicConditionItemData in controlSetting.EnableControlSettings.ConditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems)
                        {
                            var item = new GraphicsVisibilityConditionInfoDto();
                            // RelationshipType.None maps to a null LogicType, not to a third enum
                            // value.
                            switch (logicConditionItemData.LogicRelation)
                            {
                                case RelationshipType.None:
                                    item.LogicType = null;
                                    break;
                                case RelationshipType.OR:
                                    item.LogicType = LogicTypeDto.OR;
                                    break;
                                case RelationshipType.AND:
                                    item.LogicType = LogicTypeDto.AND;
                                    break;
                            }

                            // Only the fields for the chosen model are filled. Bit fills
                            // BitAddressInfo and IsConditionOn, and Word fills WordAddressInfo and
                            // ConditionValue. Any other LogicCondition value leaves ConditionModel
                            // and all four fields at their defaults.
                            switch (logicConditionItemData.LogicCondition)
                            {
                                case LogicConditionType.Bit:
                                    item.ConditionModel = AddressTypeDto.Bit;
                                    // The model address is passed to BuildAddressInfo in its
                                    // SaveTo form, the same route this method uses for every
                                    // address it converts.
                                    item.BitAddressInfo = BuildAddressInfo(logicConditionItemData.BitLogic.Address.SaveTo());//Used when 【ConditionModel】 is [Bit]
                                    // A BitStatus outside On and Off leaves IsConditionOn at the
                                    // DTO default.
                                    switch (logicConditionItemData.BitLogic.BitStatus)
                                    {
                                        case BitStatusType.On:
                                            item.IsConditionOn = true;
                                            break;
                                        case BitStatusType.Off:
                                            item.IsConditionOn = false;
                                            break;
                                    }
                                    break;
                                case LogicConditionType.Word:
                                    item.ConditionModel = AddressTypeDto.Word;
                                    item.WordAddressInfo = BuildAddressInfo(logicConditionItemData.WordLogic.Address.SaveTo());//Used when 【ConditionModel】 is [Word] 
                                    // The word condition goes through the same SaveTo-then-build
                                    // route, using BuildWordConditionInfo instead of
                                    // BuildAddressInfo.
                                    item.ConditionValue = BuildWordConditionInfo(logicConditionItemData.WordLogic.WordCondition.SaveTo());//Used when 【ConditionModel】 is [Word]
                                    break;
                            }
                            // Each condition item is stamped with a fixed Version of 3, regardless
                            // of its content; the enclosing DTO receives its own fixed Version
                            // further down.
                            item.Version = 3;
                            controlSettingPropertyInfo.VisibilityInfo.ConditionCollection.Add(item);
                        }
                    }

                }

                //弹出权限窗口
                controlSettingPropertyInfo.IsAutoPopupPasswordWindow = controlSetting.EnableControlSettings.AutoPopupWindow;

                //超时时间,等待时间
                controlSettingPropertyInfo.MinPressTime = controlSetting.SafetySettings.MinPressTime;
                // The safety values (press time, confirmation, waiting time, recording, interval)
                // are copied across unchanged, with no conversion or range check.
                controlSettingPropertyInfo.IsConfirmBeforeOperation = controlSetting.SafetySettings.IsConfirmBeforeOperation;
                controlSettingPropertyInfo.WaitingTime = controlSetting.SafetySettings.WaitingTime;
                controlSettingPropertyInfo.IsRecordOperation = controlSetting.SafetySettings.IsRecordOperation;
                controlSettingPropertyInfo.MinInterval = controlSetting.SafetySettings.MinInterval;


                //操作前:
                controlSettingPropertyInfo.IsNoticeBitAddressBefore = controlSetting.WrittenBeforeAction.IsTriggerBit;
                // The bit address, notify action and pulse width for the before-action are filled
                // only when its bit trigger is enabled. With the trigger off,
                // BitNotifyActionBefore and PulseWidthBefore keep their DTO defaults.
                if (controlSettingPropertyInfo.IsNoticeBitAddressBefore)
                {
                    controlSettingPropertyInfo.BeforeBitAddress = BuildAddressInfo(controlSetting.WrittenBeforeAction.BitNotification.Address.SaveTo());
                    // Each of the four BitNotifyActionType values maps to the DTO value of the
                    // same name; any other value leaves BitNotifyActionBefore at its default.
                    switch (controlSetting.WrittenBeforeAction.BitNotification.NotifyAction)
                    {
                        case FenviDor.Hmi.Components.Parts.BitNotifyActionType.Off:
                            controlSettingPropertyInfo.BitNotifyActionBefore = Components.Parts.BitNotifyActionTypeDto.Off;
                            break;
                        case FenviDor.Hmi.Components.Parts.BitNotifyActionType.On:
                            controlSettingPropertyInfo.BitNotifyActionBefore = Components.Parts.BitNotifyActionTypeDto.On;
                            break;
                        case FenviDor.Hmi.Components.Parts.BitNotifyActionType.OnPulse:
                            controlSettingPropertyInfo.BitNotifyActionBefore = Components.Parts.BitNotifyActionTypeDto.OnPulse;
                            break;
                        case FenviDor.Hmi.Components.Parts.BitNotifyActionType.OffPulse:
                            controlSettingPropertyInfo.BitNotifyActionBefore = Components.Parts.BitNotifyActionTypeDto.OffPulse;
                            break;
                    }
                    //脉冲ms：
                    controlSettingPropertyInfo.PulseWidthBefore = controlSetting.WrittenBeforeAction.BitNotification.PulseInterval;
                }
                // After this step, BeforeBitAddress is never null: it holds either the built
                // address or a new empty AddressInfoDto.
                if (controlSettingPropertyInfo.BeforeBitAddress == null)
                {
                    controlSettingPropertyInfo.BeforeBitAddress = new AddressInfoDto();
                }

                controlSettingPropertyInfo.IsNoticeWordAddressBefore = controlSetting.WrittenBeforeAction.IsTriggerWord;
                if (controlSettingPropertyInfo.IsNoticeWordAddressBefore)
                {
                    controlSettingPropertyInfo.BeforeWordAddress = BuildAddressInfo(controlSetting.WrittenBeforeAction.WordNotification.Address.SaveTo());
                    // AddressType is forced to Word after building, overriding whatever
                    // BuildAddressInfo put there.
                    controlSettingPropertyInfo.BeforeWordAddress.AddressType = AddressTypeDto.Word;

                    //写入值：
                    controlSettingPropertyInfo.WriteValueBefore = Convert.ToDouble(controlSetting.WrittenBeforeAction.WordNotification.WordValue);
                }
                // The empty fallback address is also typed as Word, so BeforeWordAddress is a Word
                // address whichever branch ran.
                if (controlSettingPropertyInfo.BeforeWordAddress == null)
                {
                    controlSettingPropertyInfo.BeforeWordAddress = new AddressInfoDto();
                    controlSettingPropertyInfo.BeforeWordAddress.AddressType = AddressTypeDto.Word;
                }

                controlSettingPropertyInfo.IsTriggerMacroBefore = controlSetting.WrittenBeforeAction.IsTriggerMacro;
                // TriggerMacroBefore is set only when the macro trigger is on and MacroId has a
                // value. In every other case it keeps the DTO default.
                if (controlSettingPropertyInfo.IsTriggerMacroBefore)
                {
                    if (controlSetting.WrittenBeforeAction.MacroId.HasValue)
                    {
                        // The macro id is passed through its string form and back with Guid.Parse,
                        // which throws FormatException if that string does not parse as a GUID.
                        controlSettingPropertyInfo.TriggerMacroBefore = Guid.Parse(controlSetting.WrittenBeforeAction.MacroId.ToString());
                    }
                }

                //操作后:
                controlSettingPropertyInfo.IsNoticeBitAddressAfter = controlSetting.WrittenAfterAction.IsTriggerBit;
                // The after-action block repeats the before-action steps exactly, using
                // WrittenAfterAction and the After fields of the DTO.
                if (controlSettingPropertyInfo.IsNoticeBitAddressAfter)
                {
                    controlSettingPropertyInfo.AfterBitAddress = BuildAddressInfo(controlSetting.WrittenAfterAction.BitNotification.Address.SaveTo());
                    // The same four-way mapping as before applies; an unknown NotifyAction leaves
                    // BitNotifyActionAfter at its default.
                    switch (controlSetting.WrittenAfterAction.BitNotification.NotifyAction)
                    {
                        case FenviDor.Hmi.Components.Parts.BitNotifyActionType.Off:
                            controlSettingPropertyInfo.BitNotifyActionAfter = Components.Parts.BitNotifyActionTypeDto.Off;
                            break;
                        case FenviDor.Hmi.Components.Parts.BitNotifyActionType.On:
                            controlSettingPropertyInfo.BitNotifyActionAfter = Components.Parts.BitNotifyActionTypeDto.On;
                            break;
                        case FenviDor.Hmi.Components.Parts.BitNotifyActionType.OnPulse:
                            controlSettingPropertyInfo.BitNotifyActionAfter = Components.Parts.BitNotifyActionTypeDto.OnPulse;
                            break;
                        case FenviDor.Hmi.Components.Parts.BitNotifyActionType.OffPulse:
                            controlSettingPropertyInfo.BitNotifyActionAfter = Components.Parts.BitNotifyActionTypeDto.OffPulse;
                            break;
                    }
                    //脉冲ms：
                    controlSettingPropertyInfo.PulseWidthAfter = controlSetting.WrittenAfterAction.BitNotification.PulseInterval;
                }
                // AfterBitAddress is made non-null in the same way as BeforeBitAddress.
                if (controlSettingPropertyInfo.AfterBitAddress == null)
                {
                    controlSettingPropertyInfo.AfterBitAddress = new AddressInfoDto();
                }

                controlSettingPropertyInfo.IsNoticeWordAddressAfter = controlSetting.WrittenAfterAction.IsTriggerWord;
                if (controlSettingPropertyInfo.IsNoticeWordAddressAfter)
                {
                    controlSettingPropertyInfo.AfterWordAddress = BuildAddressInfo(controlSetting.WrittenAfterAction.WordNotification.Address.SaveTo());
                    controlSettingPropertyInfo.AfterWordAddress.AddressType = AddressTypeDto.Word;

                    //写入值：
                    controlSettingPropertyInfo.WriteValueAfter = Convert.ToDouble(controlSetting.WrittenAfterAction.WordNotification.WordValue);
                }
                // As with the before-action, the fallback address is typed as Word so both paths
                // agree.
                if (controlSettingPropertyInfo.AfterWordAddress == null)
                {
                    controlSettingPropertyInfo.AfterWordAddress = new AddressInfoDto();
                    controlSettingPropertyInfo.AfterWordAddress.AddressType = AddressTypeDto.Word;
                }

                controlSettingPropertyInfo.IsTriggerMacroAfter = controlSetting.WrittenAfterAction.IsTriggerMacro;
                // TriggerMacroAfter is set only when the flag is on and a MacroId exists, and it
                // is parsed through the same string round trip as before.
                if (controlSettingPropertyInfo.IsTriggerMacroAfter)
                {
                    if (controlSetting.WrittenAfterAction.MacroId.HasValue)
                    {
                        controlSettingPropertyInfo.TriggerMacroAfter = Guid.Parse(controlSetting.WrittenAfterAction.MacroId.ToString());
                    }
                }

                // The focus, keyboard and key id settings are copied without conversion.
                controlSettingPropertyInfo.IsLostFocusForever = controlSetting.IsFocuseAlawysInvalid;
                controlSettingPropertyInfo.IsLostFocusWhenNotMatch = controlSetting.IsFocuseConditionInvalid;
                controlSettingPropertyInfo.IsUseKeyboard = controlSetting.UseKeyboard;
                controlSettingPropertyInfo.KeyId = controlSetting.KeyId;
                // The DTO is stamped with a fixed Version of 5, independent of the source data.
                controlSettingPropertyInfo.Version = 5;


                // This branch sets NormalDisplay and PulseWidthBeforeNumber to "Visible" and
                // collapses Sound and PulseWidthBeforeSwage. Every other branch below writes the
                // opposite combination.
                controlSettingPropertyInfo.NormalDisplayVisibility = Visibility.Visible.ToString();
                controlSettingPropertyInfo.SoundVisibility = Visibility.Collapsed.ToString();
                controlSettingPropertyInfo.PulseWidthBeforeNumber = Visibility.Visible.ToString();
                controlSettingPropertyInfo.PulseWidthBeforeSwage = Visibility.Collapsed.ToString();

                // Model is replaced with the result of FetchAsChild on the new DTO. Nothing in
                // this branch assigns anything back to numericChar's ControlSettingsData.
                Model = ControlSettingsPropertyInfo.FetchAsChild(controlSettingPropertyInfo); //Model为：ControlSettingsPropertyInfo

                // The graphic is appended only after Model has been set, so a failure in any
                // earlier step leaves the caller's list unchanged.
                graphiceses.Add(iGraphic);
                return result;
            }

            // From here on, each branch sets Model to whatever the part's settings property
            // returns. The four strings are then written on Model, which is the opposite of the
            // numeric char combination.
            var patternControl = iGraphic as SliderInfo;
            if (patternControl != null)
            {
                Model = patternControl.ControlSettingInfo;
                Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                Model.SoundVisibility = Visibility.Visible.ToString();
                Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();

                graphiceses.Add(iGraphic);
                return result;
            }

            // SlidingInfo takes its settings from ControlSettings rather than
            // ControlSettingsProperty, but it is otherwise handled like the SliderInfo branch.
            var lampControl = iGraphic as SlidingInfo;
            if (lampControl != null)
            {
                Model = lampControl.ControlSettings;
                Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                Model.SoundVisibility = Visibility.Visible.ToString();
                Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();

                graphiceses.Add(iGraphic);
                return result;
            }

            // The SingleSelectorInfo branch reads ControlSettingsProperty and applies the same
            // four strings.
            var singleSelectorInfo = iGraphic as SingleSelectorInfo;
            if (singleSelectorInfo != null)
            {
                Model = singleSelectorInfo.ControlSettingsProperty;
                Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                Model.SoundVisibility = Visibility.Visible.ToString();
                Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                graphiceses.Add(iGraphic);
                return result;
            }
            // The SwitchChangeInfo branch reads ControlSettingsProperty and applies the same four
            // strings.
            var switchChangeInfo = iGraphic as SwitchChangeInfo;
            if (switchChangeInfo != null)
            {
                Model = switchChangeInfo.ControlSettingsProperty;
                Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                Model.SoundVisibility = Visibility.Visible.ToString();
                Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                graphiceses.Add(iGraphic);
                return result;
            }

            // The SwitchInfo branch reads ControlSettingsProperty and applies the same four
            // strings.
            var switchInfo = iGraphic as SwitchInfo;
            if (switchInfo != null)
            {
                Model = switchInfo.ControlSettingsProperty;
                Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                Model.SoundVisibility = Visibility.Visible.ToString();
                Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                graphiceses.Add(iGraphic);
                return result;
            }

            // The WindowSelectorInfo branch reads ControlSettingsProperty and applies the same
            // four strings.
            var windowSelectorInfo = iGraphic as WindowSelectorInfo;
            if (windowSelectorInfo != null)
            {
                Model = windowSelectorInfo.ControlSettingsProperty;
                Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                Model.SoundVisibility = Visibility.Visible.ToString();
                Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                graphiceses.Add(iGraphic);
                return result;
            }

            // TableInfo exposes ControlSettingInfo, the same property name SliderInfo uses, and is
            // given the same four strings.
            var tableInfo = iGraphic as TableInfo;
            if (tableInfo != null)
            {
                Model = tableInfo.ControlSettingInfo;
                Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                Model.SoundVisibility = Visibility.Visible.ToString();
                Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                graphiceses.Add(iGraphic);
                return result;
            }

            // The MediaPlayerInfo branch reads ControlSettingsProperty and applies the same four
            // strings.
            var mediaPlayerInfo = iGraphic as MediaPlayerInfo;
            if (mediaPlayerInfo != null)
            {
                Model = mediaPlayerInfo.ControlSettingsProperty;
                Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                Model.SoundVisibility = Visibility.Visible.ToString();
                Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                graphiceses.Add(iGraphic);
                return result;
            }

            // RecipeDisplayInfo reads ControlSettings, like SlidingInfo, and is the last type
            // tested.
            var recipeDisplayInfo = iGraphic as RecipeDisplayInfo;
            if (recipeDisplayInfo != null)
            {
                Model = recipeDisplayInfo.ControlSettings;
                Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                Model.SoundVisibility = Visibility.Visible.ToString();
                Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                graphiceses.Add(iGraphic);
                return result;
            }

            // This point is reached only when none of the casts matched, so neither Model nor
            // graphiceses has been changed.
            result = false;

            return result;
        }
        #endregion

    }
}
