/*
 * Validates a control-settings model and records each problem on an IRuleContext as an error tied
 * to a location under parentLocation. Check runs in a fixed order: address checks from
 * ControlSettingsDataAddressProvider, then the enable condition, keyboard, sound and safety texts,
 * and finally the before and after macro notifications in CheckNotificationSettings. The keyboard
 * check uses a device service cached in static fields that all instances share and that are
 * refreshed when the current project changes. With no current project, Check stops after the
 * condition checks. Errors accumulate rather than stop validation, so one model can yield several.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Common.LocationTableForScreen;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew
{
    public class ControlSettingsDataChecker : IChecker
    {
        private readonly IControlSettingsData _model;
        /// <summary>
        /// Static, so the cache is shared by every checker instance and tied to hmiProjectObj; it
        /// is cleared whenever that project changes.
        /// </summary>
        public static IDeviceService deviceServiceObj = null;
        public static IHmiProject hmiProjectObj=null;
        public ControlSettingsDataChecker([NotNull] IControlSettingsData model)
        {
            _model = model ?? throw new System.ArgumentNullException("model");
        }

        /// <summary>
        /// Both arguments are required and throw ArgumentNullException when null, before any error
        /// is recorded.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new System.ArgumentNullException(nameof(ruleContext));
            }

            if (parentLocation == null)
            {
                throw new System.ArgumentNullException(nameof(parentLocation));
            }

            // Each address is checked at the location the provider reports for it, so an error
            // points at the child field that holds the address.
            foreach (AddressSearchResult addressSearchResult in new ControlSettingsDataAddressProvider(_model).GetAddresses(parentLocation))
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
            // Condition rules apply only when the effective type is Condition; with any other type
            // the condition settings are ignored, as in the address provider.
            Hmi.Components.Parts.DisplaySettingsWithCondition.IConditionControlData conditionControl = _model.EnableControlSettings.ConditionControl;
            if (conditionControl.EffectiveType == Hmi.ConditionControl.EffectiveType.Condition)
            {
                // At least one of logic control, user level or user permission must be on. For
                // example, all three off adds only this error, since each later block needs its
                // own flag.
                if (!conditionControl.EffectiveCondition.IsLogicControl && !conditionControl.EffectiveCondition.IsUserLevel && !conditionControl.EffectiveCondition.IsUserPermission)
                    ruleContext.AddErrorResult(DisplaySettingChecker.GetAtLeastOneContorlConditionError(), parentLocation.AppendNew(ControlSettingsDataLocationTable.EnableControlSettings));
                if (conditionControl.EffectiveCondition.IsUserLevel)
                {
                    // A user level needs a chosen MinLevel that still exists in the user-level
                    // service; a null level and an unknown level get different messages at the
                    // same location.
                    int? minLevel = conditionControl.EffectiveCondition.UserLevelCondition.MinLevel;
                    if (!minLevel.HasValue)
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:UserLevel_SelectUserLevel}"), parentLocation.AppendNew(ControlSettingsDataLocationTable.EnableControlSettings).AppendNew(ConditionControlLocationTable.UserLevelCondition));
                    }
                    else
                    {
                        if (!ruleContext.Services.UserLevelService.Exists(minLevel.Value))
                        {
                            ruleContext.AddErrorResult(StringParser.Parse("${res:UserLevel_LevelNotExsit}"), parentLocation.AppendNew(ControlSettingsDataLocationTable.EnableControlSettings).AppendNew(ConditionControlLocationTable.UserLevelCondition));
                        }
                    }
                }
                if (conditionControl.EffectiveCondition.IsUserPermission)
                {
                    // Same rule as user level: a null PermissionId and an id unknown to the
                    // permission service are separate errors.
                    int? permissionId = conditionControl.EffectiveCondition.UserPermissionCondition.PermissionId;
                    if (!permissionId.HasValue)
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:UserPermission_SelectUserPermission}"), parentLocation.AppendNew(ControlSettingsDataLocationTable.EnableControlSettings).AppendNew(ConditionControlLocationTable.UserPermissionCondition));
                    }
                    else
                    {
                        if (!ruleContext.Services.UserPermissionService.Exists(permissionId.Value))
                        {
                            ruleContext.AddErrorResult(StringParser.Parse("${res:UserPermission_PermissionNotExsit}"), parentLocation.AppendNew(ControlSettingsDataLocationTable.EnableControlSettings).AppendNew(ConditionControlLocationTable.UserPermissionCondition));
                        }
                    }
                }
                // A logic condition with no items is an error; LogicConditionItems must be
                // non-null, since Enumerable.Any is called on it directly.
                if (conditionControl.EffectiveCondition.IsLogicControl && !System.Linq.Enumerable.Any(conditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems))
                    ruleContext.AddErrorResult(StringParser.Parse("${res:ConditionControl_AtLeastOneCondition}"), parentLocation.AppendNew(ControlSettingsDataLocationTable.EnableControlSettings).AppendNew(ConditionControlLocationTable.LogicCondition));
            }
            // The cached project and device service are replaced whenever the current project
            // changes.
            if (ControlSettingsDataChecker.hmiProjectObj != HmiServices.ProjectService.CurrentProject)
            {
                // Clearing the device service makes the code below fetch it again from the new
                // project.
                ControlSettingsDataChecker.hmiProjectObj = HmiServices.ProjectService.CurrentProject;
                ControlSettingsDataChecker.deviceServiceObj = null;
            }

            // With no current project the keyboard, sound, safety and notification checks are all
            // skipped.
            if (ControlSettingsDataChecker.hmiProjectObj == null)
                return;
            // Fetched lazily once per project, and reused by later checks until the project
            // changes.
            if (ControlSettingsDataChecker.deviceServiceObj == null)
                ControlSettingsDataChecker.deviceServiceObj = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            IDeviceService deviceService = ControlSettingsDataChecker.deviceServiceObj;
            // The key id is validated only while the keyboard is in use, so a stale id with
            // UseKeyboard off is not an error.
            if (_model.UseKeyboard && !deviceService.IsExistKeyboardId(_model.KeyId))
                ruleContext.AddErrorResult(ControlSettingsPropertyChecker.GetDriveNotFoundError(), parentLocation.AppendNew(ControlSettingsDataLocationTable.KeyboardId));
            // An empty audio and an audio unknown to the audio service are separate errors, both
            // placed at the audio id under AudioSelecter.
            if (_model.SoundSettings.UseSound)
            {
                if (_model.SoundSettings.Audio.IsEmpty())
                    ruleContext.AddErrorResult(ControlSettingsPropertyChecker.GetChooseAnAudioError(), parentLocation.AppendNew(ControlSettingsDataLocationTable.AudioSelecter).AppendNew(AudioSelectorLocationTable.AudioId));
                else if (!ruleContext.Services.AudioService.Exists(_model.SoundSettings.Audio))
                    ruleContext.AddErrorResult(ControlSettingsPropertyChecker.GetAudioError(), parentLocation.AppendNew(ControlSettingsDataLocationTable.AudioSelecter).AppendNew(AudioSelectorLocationTable.AudioId));
            }
            // Safety texts are validated under the SafetySettings frame only when operations are
            // recorded.
            if (_model.SafetySettings.IsRecordOperation)
                new LocalizedTextsDataChecker(_model.SafetySettings.LocalizedTexts).Check(ruleContext, parentLocation.AppendNew(ControlSettingsDataLocationTable.SafetySettings));
            CheckNotificationSettings(ruleContext, parentLocation);
        }

        /// <summary>
        /// Applies one rule to both notifications: when the macro trigger is on, the macro id must
        /// be present, non-empty and known to the macro service. The two checks differ only in
        /// their location frame, and the early returns just end the method once the after-action
        /// check is settled.
        /// </summary>
        private void CheckNotificationSettings(IRuleContext ruleContext, Location parentLocation)
        {
            if (_model.WrittenBeforeAction.IsTriggerMacro)
            {
                // A null id and an empty id both count as no macro chosen; only a real id reaches
                // the Exists lookup.
                if (!_model.WrittenBeforeAction.MacroId.HasValue || _model.WrittenBeforeAction.MacroId.Value.IsEmpty())
                    ruleContext.AddErrorResult(ControlSettingsPropertyChecker.GetChooseAMacroError(), parentLocation.AppendNew(ControlSettingsDataLocationTable.WrittenBeforeAction).AppendNew(NotificationSettingsLocationTable.MacroNotification).AppendNew(MacroSelectorLocationTable.MacroId));
                else if (!ruleContext.Services.MacroService.Exists(_model.WrittenBeforeAction.MacroId.Value))
                    ruleContext.AddErrorResult(ControlSettingsPropertyChecker.GetMacroBeforeError(), parentLocation.AppendNew(ControlSettingsDataLocationTable.WrittenBeforeAction).AppendNew(NotificationSettingsLocationTable.MacroNotification).AppendNew(MacroSelectorLocationTable.MacroId));
            }
            if (!_model.WrittenAfterAction.IsTriggerMacro)
                return;
            if (!_model.WrittenAfterAction.MacroId.HasValue || _model.WrittenAfterAction.MacroId.Value.IsEmpty())
                ruleContext.AddErrorResult(ControlSettingsPropertyChecker.GetChooseAMacroError(), parentLocation.AppendNew(ControlSettingsDataLocationTable.WrittenAfterAction).AppendNew(NotificationSettingsLocationTable.MacroNotification).AppendNew(MacroSelectorLocationTable.MacroId));
            else
            {
                if (ruleContext.Services.MacroService.Exists(_model.WrittenAfterAction.MacroId.Value))
                    return;
                ruleContext.AddErrorResult(ControlSettingsPropertyChecker.GetMacroBeforeError(), parentLocation.AppendNew(ControlSettingsDataLocationTable.WrittenAfterAction).AppendNew(NotificationSettingsLocationTable.MacroNotification).AppendNew(MacroSelectorLocationTable.MacroId));
            }
        }
    }
}
