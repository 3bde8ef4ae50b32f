/*
 * Loads the control-settings model that the dialog edits from a selected graphic. For a
 * NumericCharInfo it builds a new ControlSettingsPropertyInfoDto field by field from the part's
 * ControlSettingsData and wraps it with ControlSettingsPropertyInfo.FetchAsChild. That data covers
 * the enable condition, handling of an unmatched condition, logic conditions, safety settings,
 * before and after write notifications, focus and keyboard. For the other recognised part types it
 * assigns the settings object the graphic already exposes. In every recognised case it sets four
 * visibility strings on the model, appends the graphic to the caller's list and returns true; any
 * other graphic returns false and changes neither. A current project in HmiServices.ProjectService
 * is required, otherwise it throws before any type test.
 */
namespace FenviDor.GraphicsDesigner.ControlSetting
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows;

    using Caliburn.Micro;
    using Csla;

    using FenviDor.Components;
    using FenviDor.Components.Parts;
    using FenviDor.Components.Graphicses;
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.Components.Parts.SlidingPart;
    using FenviDor.Components.Parts.SingleSelectorPart;
    using FenviDor.Components.Parts.SwitchChangePart;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Components.Parts.WindowSelectorPart;
    using FenviDor.Components.Parts.VideoMediaPart;
    using FenviDor.Components.Parts.RecipePart;
    using FenviDor.Hmi;
    using FenviDor.Hmi.ConditionControl;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
	using FenviDor.Hmi.Models.Components.Common.ConditionControl;
    using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
    using FenviDor.Models.HMI;
    using FenviDor.Hmi.Services;
    using FenviDor.View;
    using FenviDor.GraphicsDesign;

    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {
        /// <summary>
        /// Returns true when graph matches one of the tested part types, after which this.Model
        /// holds that part's settings and graph has been appended to controlSettingsGraphics. The
        /// else-if chain stops at the first matching type test, so a graphic that passes several
        /// tests takes the earliest branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TryApplyGraphicSettings(IGraphic graph, List<IGraphic> controlSettingsGraphics)
        {
			// Starts true and is cleared only by the final else branch, so every recognised type
			// returns true.
			var IsUpdate = true;
            // The project check runs before the type tests, so even an unrecognised graphic throws
            // ArgumentNullException when no project is open.
            if (HmiServices.ProjectService.CurrentProject == null)
                throw new ArgumentNullException("project");

            // This is the only branch that translates stored data into a fresh DTO; every later
            // branch assigns a settings object the graphic already exposes.
            if (graph is NumericCharInfo)
            {
                var graphic = graph as NumericCharInfo;
                // Every section below reads from this ControlSettingsData: EnableControlSettings,
                // SafetySettings, WrittenBeforeAction and WrittenAfterAction, plus the focus and
                // keyboard fields.
                var controlSettingsData = ((NumericCharInfo)graphic).ControlSettingsData;
                var controlSettingsPropertyInfoDto = new ControlSettingsPropertyInfoDto();

                // An EffectiveType other than AlwaysOn or ConditionOn matches no case and leaves
                // EnableType at the DTO's default.
                switch (controlSettingsData.EnableControlSettings.ConditionControl.EffectiveType)
                {
                    case EffectiveType.AlwaysOn:
                        controlSettingsPropertyInfoDto.EnableType = ControlSettingsEnableTypeDto.AlwaysOn;
                        break;
                    case EffectiveType.ConditionOn:
                        controlSettingsPropertyInfoDto.EnableType = ControlSettingsEnableTypeDto.ConditionOn;
                        break;
                }

                // These flags are cleared before the switch below, so ShowDirty, InvalidDispose
                // and ForbidUse each end up with only their own flag raised.
                controlSettingsPropertyInfoDto.IsShowDirtyMark = false;
                controlSettingsPropertyInfoDto.IsHideWhenNotMatch = false;
                controlSettingsPropertyInfoDto.IsShowDirtyMark = false;


                // Each of the four invalid-operation modes raises one boolean: NoDispose sets
                // IsNormalDisplay, InvalidDispose IsHideWhenNotMatch, ShowDirty IsShowDirtyMark
                // and ForbidUse IsDisableWhenNotMatch; a value outside these four raises none.
                switch (controlSettingsData.EnableControlSettings.InvalidOperationType)
                {
                    case InvalidOperationType.NoDispose:
                        controlSettingsPropertyInfoDto.IsNormalDisplay = true;
                        break;
                    case InvalidOperationType.InvalidDispose:
                        controlSettingsPropertyInfoDto.IsHideWhenNotMatch = true;
                        break;
                    case InvalidOperationType.ShowDirty:
                        controlSettingsPropertyInfoDto.IsShowDirtyMark = true;
                        break;
                    case InvalidOperationType.ForbidUse:
                        controlSettingsPropertyInfoDto.IsDisableWhenNotMatch = true;
                        break;
                }

                // VisibilityInfo and an empty ConditionCollection are created unconditionally, so
                // the DTO carries a list even when EffectiveCondition is null and no logic items
                // are copied.
                controlSettingsPropertyInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
                controlSettingsPropertyInfoDto.VisibilityInfo.ConditionCollection = new List<GraphicsVisibilityConditionInfoDto>();
                if (controlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition != null)
                {
                    // The three control flags are only ever set to true here; a false source value
                    // leaves the DTO's default in place.
                    if (controlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.IsUserLevel)
                    {
                        controlSettingsPropertyInfoDto.VisibilityInfo.IsControlUserLevel = true;
                    }

                    if (controlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.IsUserPermission)
                    {
                        controlSettingsPropertyInfoDto.VisibilityInfo.IsControlUserPermission = true;
                    }

                    if (controlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.IsLogicControl)
                    {
                        controlSettingsPropertyInfoDto.VisibilityInfo.IsControlLogic = true;
                    }
                    if (controlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.UserLevelCondition != null)
                    {

                        // Convert.ToInt32 throws OverflowException for a value outside Int32
                        // range. When UserLevelCondition is null, MinEnableLevel keeps the DTO
                        // default, unlike SelectedPermission below.
                        controlSettingsPropertyInfoDto.VisibilityInfo.MinEnableLevel = Convert.ToInt32(controlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.UserLevelCondition.MinLevel);
                    }
                    if (controlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.UserPermissionCondition != null)
                    {
                        controlSettingsPropertyInfoDto.VisibilityInfo.SelectedPermission = Convert.ToInt32(controlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.UserPermissionCondition.PermissionId);
                    }
                    else
                    {
                        // Without a permission condition SelectedPermission is explicitly reset to
                        // 0 instead of keeping its default.
                        controlSettingsPropertyInfoDto.VisibilityInfo.SelectedPermission = 0;
                    }
                    if (controlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.LogicControlCondition != null)
                    {
                        // Produces one condition DTO per logic item, in the order the items appear
                        // in LogicConditionItems.
                        foreach (LogicConditionItemData item in controlSettingsData.EnableControlSettings.ConditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems)
                        {
                            var logicInfo = new GraphicsVisibilityConditionInfoDto();
                            // RelationshipType.None maps to a null LogicType rather than to a
                            // LogicTypeDto member; an unlisted relation also leaves LogicType
                            // unset.
                            switch (item.LogicRelation)
                            {
                                case RelationshipType.None:
                                    logicInfo.LogicType = null;
                                    break;
                                case RelationshipType.And:
                                    logicInfo.LogicType = LogicTypeDto.And;
                                    break;
                                case RelationshipType.Or:
                                    logicInfo.LogicType = LogicTypeDto.Or;
                                    break;

                            }
                            // A bit condition copies its address and ON/OFF state, while a word
                            // condition copies its address and its comparison value. Both go
                            // through SaveTo and are rebuilt by BuildAddressInfo or
                            // BuildWordConditionInfo. Any other condition type leaves
                            // ConditionModel and both address infos unset.
                            switch (item.LogicCondition)
                            {
                                case LogicConditionType.BitCondition:
                                    logicInfo.ConditionModel = AddressTypeDto.Bit;

                                    logicInfo.BitAddressInfo = BuildAddressInfo(item.BitLogic.Address.SaveTo());
                                    // An ON status sets IsConditionOn to true and OFF sets it to
                                    // false; any other status leaves the DTO default.
                                    switch (item.BitLogic.BitStatus)
                                    {
                                        case BitStatusType.ON:
                                            logicInfo.IsConditionOn = true;
                                            break;
                                        case BitStatusType.OFF:
                                            logicInfo.IsConditionOn = false;
                                            break;
                                    }
                                    break;
                                case LogicConditionType.WordCondition:
                                    logicInfo.ConditionModel = AddressTypeDto.Word;
                                    logicInfo.WordAddressInfo = BuildAddressInfo(item.WordLogic.Address.SaveTo());
                                    logicInfo.ConditionValue = BuildWordConditionInfo(item.WordLogic.WordCondition.SaveTo());
                                    break;

                            }
                            // Every converted condition is stamped Version 3, whichever branch
                            // filled it.
                            logicInfo.Version = 3;
                            controlSettingsPropertyInfoDto.VisibilityInfo.ConditionCollection.Add(logicInfo);
                        }
                    }

                }
                // This is read outside the EffectiveCondition check, so the password pop-up flag
                // is copied even when no condition exists.
                controlSettingsPropertyInfoDto.IsAutoPopupPasswordWindow = controlSettingsData.EnableControlSettings.AutoPopupWindow;

                // The five safety values are copied one to one, with no range checks.
                controlSettingsPropertyInfoDto.MinPressTime = controlSettingsData.SafetySettings.MinPressTime;
                controlSettingsPropertyInfoDto.IsConfirmBeforeOperation = controlSettingsData.SafetySettings.IsConfirmBeforeOperation;
                controlSettingsPropertyInfoDto.WaitingTime = controlSettingsData.SafetySettings.WaitingTime;
                controlSettingsPropertyInfoDto.IsRecordOperation = controlSettingsData.SafetySettings.IsRecordOperation;
                controlSettingsPropertyInfoDto.MinInterval = controlSettingsData.SafetySettings.MinInterval;

                //数据事件之前
                controlSettingsPropertyInfoDto.IsNoticeBitAddressBefore = controlSettingsData.WrittenBeforeAction.IsTriggerBit;
                // The before-write bit address, notify action and pulse width are copied only when
                // the bit notification is enabled; otherwise they keep the DTO defaults.
                if (controlSettingsPropertyInfoDto.IsNoticeBitAddressBefore)
                {
                    controlSettingsPropertyInfoDto.BeforeBitAddress = BuildAddressInfo(controlSettingsData.WrittenBeforeAction.BitNotification.Address.SaveTo());
                    switch (controlSettingsData.WrittenBeforeAction.BitNotification.NotifyAction)
                    {
                        case BitNotifyActionType.SetValue:
                            controlSettingsPropertyInfoDto.BitNotifyActionBefore = BitNotifyActionTypeDto.SetValue;
                            break;
                        case BitNotifyActionType.OnPulse:
                            controlSettingsPropertyInfoDto.BitNotifyActionBefore = BitNotifyActionTypeDto.OnPulse;
                            break;
                        case BitNotifyActionType.OffPulse:
                            controlSettingsPropertyInfoDto.BitNotifyActionBefore = BitNotifyActionTypeDto.OffPulse;
                            break;
                        case BitNotifyActionType.ToggleOperation:
                            controlSettingsPropertyInfoDto.BitNotifyActionBefore = BitNotifyActionTypeDto.ToggleOperation;
                            break;
                    }
                    // PulseInterval is cast to double to match the DTO's PulseWidthBefore.
                    controlSettingsPropertyInfoDto.PulseWidthBefore = (double)controlSettingsData.WrittenBeforeAction.BitNotification.PulseInterval;
                }

                // BeforeBitAddress is never left null: when the notification is off or
                // BuildAddressInfo returned null, an empty AddressInfoDto takes its place.
                if (controlSettingsPropertyInfoDto.BeforeBitAddress == null)
                {
                    controlSettingsPropertyInfoDto.BeforeBitAddress = new AddressInfoDto();
                }

                controlSettingsPropertyInfoDto.IsNoticeWordAddressBefore = controlSettingsData.WrittenBeforeAction.IsTriggerWord;
                if (controlSettingsPropertyInfoDto.IsNoticeWordAddressBefore)
                {
                    controlSettingsPropertyInfoDto.BeforeWordAddress = BuildAddressInfo(controlSettingsData.WrittenBeforeAction.WordNotification.Address.SaveTo());
                    // AddressType is forced to Word after BuildAddressInfo, whatever type the
                    // rebuilt address carried.
                    controlSettingsPropertyInfoDto.BeforeWordAddress.AddressType = AddressTypeDto.Word;
                    controlSettingsPropertyInfoDto.WriteValueBefore = Convert.ToDouble(controlSettingsData.WrittenBeforeAction.WordNotification.WordValue);
                }

                // The placeholder word address is also typed Word, so it matches the enabled case.
                if (controlSettingsPropertyInfoDto.BeforeWordAddress == null)
                {
                    controlSettingsPropertyInfoDto.BeforeWordAddress = new AddressInfoDto();
                    controlSettingsPropertyInfoDto.BeforeWordAddress.AddressType = AddressTypeDto.Word;
                }

                controlSettingsPropertyInfoDto.IsTriggerMacroBefore = controlSettingsData.WrittenBeforeAction.IsTriggerMacro;
                if (controlSettingsPropertyInfoDto.IsTriggerMacroBefore)
                {
                    // TriggerMacroBefore is set only when the macro trigger is enabled and MacroId
                    // has a value. The value goes through its text form into Guid.Parse, which
                    // throws FormatException if that text is not a GUID.
                    if (controlSettingsData.WrittenBeforeAction.MacroId.HasValue)
                    {
                        controlSettingsPropertyInfoDto.TriggerMacroBefore = Guid.Parse(controlSettingsData.WrittenBeforeAction.MacroId.ToString());
                    }
                }
                //数据事件之后


                controlSettingsPropertyInfoDto.IsNoticeBitAddressAfter = controlSettingsData.WrittenAfterAction.IsTriggerBit;
                // The after-write section mirrors the before-write one above, reading
                // WrittenAfterAction and filling the After properties.
                if (controlSettingsPropertyInfoDto.IsNoticeBitAddressAfter)
                {
                    controlSettingsPropertyInfoDto.AfterBitAddress = BuildAddressInfo(controlSettingsData.WrittenAfterAction.BitNotification.Address.SaveTo());
                    switch (controlSettingsData.WrittenAfterAction.BitNotification.NotifyAction)
                    {
                        case BitNotifyActionType.SetValue:
                            controlSettingsPropertyInfoDto.BitNotifyActionAfter = BitNotifyActionTypeDto.SetValue;
                            break;
                        case BitNotifyActionType.OnPulse:
                            controlSettingsPropertyInfoDto.BitNotifyActionAfter = BitNotifyActionTypeDto.OnPulse;
                            break;
                        case BitNotifyActionType.OffPulse:
                            controlSettingsPropertyInfoDto.BitNotifyActionAfter = BitNotifyActionTypeDto.OffPulse;
                            break;
                        case BitNotifyActionType.ToggleOperation:
                            controlSettingsPropertyInfoDto.BitNotifyActionAfter = BitNotifyActionTypeDto.ToggleOperation;
                            break;
                    }
                    // PulseInterval is cast to double, as in the before-write case.
                    controlSettingsPropertyInfoDto.PulseWidthAfter = (double)controlSettingsData.WrittenAfterAction.BitNotification.PulseInterval;
                }

                // AfterBitAddress gets the same empty placeholder when nothing was built, so it is
                // never null.
                if (controlSettingsPropertyInfoDto.AfterBitAddress == null)
                {
                    controlSettingsPropertyInfoDto.AfterBitAddress = new AddressInfoDto();
                }

                controlSettingsPropertyInfoDto.IsNoticeWordAddressAfter = controlSettingsData.WrittenAfterAction.IsTriggerWord;
                if (controlSettingsPropertyInfoDto.IsNoticeWordAddressAfter)
                {
                    controlSettingsPropertyInfoDto.AfterWordAddress = BuildAddressInfo(controlSettingsData.WrittenAfterAction.WordNotification.Address.SaveTo());
                    // AddressType is forced to Word, as for the before-write word address.
                    controlSettingsPropertyInfoDto.AfterWordAddress.AddressType = AddressTypeDto.Word;
                    controlSettingsPropertyInfoDto.WriteValueAfter = Convert.ToDouble(controlSettingsData.WrittenAfterAction.WordNotification.WordValue);
                }

                // The placeholder after-write word address is also typed Word.
                if (controlSettingsPropertyInfoDto.AfterWordAddress == null)
                {
                    controlSettingsPropertyInfoDto.AfterWordAddress = new AddressInfoDto();
                    controlSettingsPropertyInfoDto.AfterWordAddress.AddressType = AddressTypeDto.Word;
                }

                controlSettingsPropertyInfoDto.IsTriggerMacroAfter = controlSettingsData.WrittenAfterAction.IsTriggerMacro;
                if (controlSettingsPropertyInfoDto.IsTriggerMacroAfter)
                {
                    // Like the before-write macro, this is left unset when MacroId is empty and
                    // throws if its text is not a GUID.
                    if (controlSettingsData.WrittenAfterAction.MacroId.HasValue)
                    {
                        controlSettingsPropertyInfoDto.TriggerMacroAfter = Guid.Parse(controlSettingsData.WrittenAfterAction.MacroId.ToString());
                    }
                }

                // The focus flags are copied directly from the part's always-invalid and
                // condition-invalid settings.
                controlSettingsPropertyInfoDto.IsLostFocusForever = controlSettingsData.IsFocuseAlawysInvalid;
                controlSettingsPropertyInfoDto.IsLostFocusWhenNotMatch = controlSettingsData.IsFocuseConditionInvalid;

                // The keyboard flag and KeyId are copied together; KeyId is copied even when
                // UseKeyboard is false.
                controlSettingsPropertyInfoDto.IsUseKeyboard = controlSettingsData.UseKeyboard;
                controlSettingsPropertyInfoDto.KeyId = controlSettingsData.KeyId;
                // The DTO as a whole is stamped Version 5, separate from the Version 3 set on each
                // logic condition.
                controlSettingsPropertyInfoDto.Version = 5;


                // A numeric-char part shows the normal-display and pulse-width-number panels and
                // hides the sound and swage ones. Every other branch sets the opposite
                // combination.
                controlSettingsPropertyInfoDto.NormalDisplayVisibility = Visibility.Visible.ToString();
                controlSettingsPropertyInfoDto.SoundVisibility = Visibility.Collapsed.ToString();
                controlSettingsPropertyInfoDto.PulseWidthBeforeNumber = Visibility.Visible.ToString();
                controlSettingsPropertyInfoDto.PulseWidthBeforeSwage = Visibility.Collapsed.ToString();
                // this.Model is replaced only after the DTO is fully built; the graphic is
                // appended to the caller's list after that.
                this.Model = ControlSettingsPropertyInfo.FetchAsChild(controlSettingsPropertyInfoDto);
                controlSettingsGraphics.Add(graph);
            }
            else if (graph is FenviDor.Components.Graphicses.SliderInfo)
            {
                var graphic = graph as FenviDor.Components.Graphicses.SliderInfo;
                // The slider's ControlSettingInfo becomes the model directly, with no DTO
                // conversion.
                this.Model = graphic.ControlSettingInfo;

                // The visibility strings are written onto that model after assignment: normal
                // display and pulse number collapsed, sound and swage visible.
                this.Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                this.Model.SoundVisibility = Visibility.Visible.ToString();
                this.Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                this.Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();

                // Like every other recognised branch, this one adds the graphic only after the
                // model has been set.
                controlSettingsGraphics.Add(graph);
            }
            else if (graph is SlidingInfo)
            {
                var graphic = graph as SlidingInfo;
                // A sliding part supplies its ControlSettings property; the same four visibility
                // strings follow.
                this.Model = graphic.ControlSettings;

                this.Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                this.Model.SoundVisibility = Visibility.Visible.ToString();
                this.Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                this.Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                controlSettingsGraphics.Add(graph);
            }
            else if (graph is SingleSelectorInfo)
            {
                var graphic = graph as SingleSelectorInfo;
                // A single-selector part exposes its settings as ControlSettingsProperty.
                this.Model = graphic.ControlSettingsProperty;

                this.Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                this.Model.SoundVisibility = Visibility.Visible.ToString();
                this.Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                this.Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                controlSettingsGraphics.Add(graph);
            }
            else if (graph is SwitchChangeInfo)
            {
                var graphic = graph as SwitchChangeInfo;
                // A switch-change part also uses ControlSettingsProperty.
                this.Model = graphic.ControlSettingsProperty;

                this.Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                this.Model.SoundVisibility = Visibility.Visible.ToString();
                this.Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                this.Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                controlSettingsGraphics.Add(graph);
            }
            else if (graph is SwitchInfo)
            {
                var graphic = graph as SwitchInfo;
                // A switch part is handled like the switch-change part, with the same visibility
                // combination.
                this.Model = graphic.ControlSettingsProperty;

                this.Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                this.Model.SoundVisibility = Visibility.Visible.ToString();
                this.Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                this.Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                controlSettingsGraphics.Add(graph);
            }
            else if (graph is WindowSelectorInfo)
            {
                var graphic = graph as WindowSelectorInfo;
                // A window-selector part supplies ControlSettingsProperty.
                this.Model = graphic.ControlSettingsProperty;

                this.Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                this.Model.SoundVisibility = Visibility.Visible.ToString();
                this.Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                this.Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                controlSettingsGraphics.Add(graph);
            }
            else if (graph is FenviDor.Components.Graphicses.TableInfo)
            {
                var graphic = graph as FenviDor.Components.Graphicses.TableInfo;
                // A table supplies ControlSettingInfo, as the slider does.
                this.Model = graphic.ControlSettingInfo;

                this.Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                this.Model.SoundVisibility = Visibility.Visible.ToString();
                this.Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                this.Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                controlSettingsGraphics.Add(graph);
            }
            else if (graph is MediaPlayerInfo)
            {
                var graphic = graph as MediaPlayerInfo;
                // A media-player part supplies ControlSettingsProperty.
                this.Model = graphic.ControlSettingsProperty;

                this.Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                this.Model.SoundVisibility = Visibility.Visible.ToString();
                this.Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                this.Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                controlSettingsGraphics.Add(graph);
            }
            else if (graph is RecipeDisplayInfo)
            {
                var graphic = graph as RecipeDisplayInfo;
                // A recipe-display part supplies ControlSettings, as the sliding part does.
                this.Model = graphic.ControlSettings;

                this.Model.NormalDisplayVisibility = Visibility.Collapsed.ToString();
                this.Model.SoundVisibility = Visibility.Visible.ToString();
                this.Model.PulseWidthBeforeNumber = Visibility.Collapsed.ToString();
                this.Model.PulseWidthBeforeSwage = Visibility.Visible.ToString();
                controlSettingsGraphics.Add(graph);
            }
            else
            {
				// For an unrecognised graphic, this.Model and controlSettingsGraphics stay
				// unchanged and the method reports false.
				IsUpdate = false;
            }

            // The caller can use this result to tell whether the graphic was recognised and the
            // model replaced.
            return IsUpdate;
        }
    }
}
