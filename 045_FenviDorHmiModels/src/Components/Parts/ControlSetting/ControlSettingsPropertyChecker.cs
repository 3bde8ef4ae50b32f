/*
 * Validates a control-settings model and adds any problems it finds to an IRuleContext, each
 * tagged with a location under the caller's parent location. Check runs the condition, sound,
 * operation-message, keyboard and macro checks in a fixed order. It then checks every address that
 * ControlSettingAddressProvider reports, each at that address's own location. Errors use frames
 * from ControlSettingsPropertyLocationTable, which ControlSettingsPropertyLocationManager can
 * resolve so that an error leads back to its setting. The static Get...Error methods turn resource
 * references into message text through StringParser.
 */
using System;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Models.Components.TitleSetting;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;
namespace FenviDor.Hmi.Models.Components.Parts.ControlSetting
{
    public class ControlSettingsPropertyChecker
    {
        private readonly IControlSettingsPropertyModel _model;

        public ControlSettingsPropertyChecker([NotNull] IControlSettingsPropertyModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// Neither argument may be null. The sub-checks only add results and don't stop each other,
        /// so one model can produce several errors.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            CheckControlConditionSettings(ruleContext, parentLocation);
            CheckSound(ruleContext, parentLocation);
            CheckSafeSetting(ruleContext, parentLocation);
            CheckKeyboard(ruleContext, parentLocation);
            CheckNotificationSettings(ruleContext, parentLocation);
            // The location-taking GetAddresses yields address and location pairs, so errors for
            // each address point at that address's own frame; the false flag is passed unchanged
            // to AddressUtils.Check.
            foreach (AddressSearchResult result in new ControlSettingAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(result.Address, ruleContext, result.Location, false);
            }
        }

        private void CheckKeyboard(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            // The keyboard is checked only when it is in use, and the check is skipped without
            // error when no project is open, because the device service comes from the current
            // project.
            if (!_model.IsUseKeyboard)
            {
                return;
            }
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }
            if (!HmiServices.ProjectService.CurrentProject.Services.DeviceService.IsExistKeyboardId(_model.KeyId))
            {
                // The error is placed at KeyboardId, for which the location manager returns KeyId.
                ruleContext.AddErrorResult(GetDriveNotFoundError(), parentLocation.AppendNew(ControlSettingsPropertyLocationTable.KeyboardId));
            }
        }

        private void CheckNotificationSettings(IRuleContext ruleContext, Location parentLocation)
        {
            // For each enabled macro trigger, an empty reference gets the choose-a-macro error,
            // and a reference the macro service doesn't know gets the missing-macro error; at most
            // one of the two is added per trigger.
            if (_model.IsTriggerMacroBefore)
            {
                if (_model.TriggerMacroBefore.IsEmpty())
                {
                    ruleContext.AddErrorResult(GetChooseAMacroError(),
                        parentLocation.AppendNew(ControlSettingsPropertyLocationTable.TriggerMacroBefore));
                }
                else if (!ruleContext.Services.MacroService.Exists(_model.TriggerMacroBefore))
                {
                    ruleContext.AddErrorResult(GetMacroBeforeError(),
                        parentLocation.AppendNew(ControlSettingsPropertyLocationTable.TriggerMacroBefore));
                }
            }
            if (_model.IsTriggerMacroAfter)
            {
                // The after trigger is tested for emptiness against Guid.Empty.
                if (_model.TriggerMacroAfter == Guid.Empty)
                {
                    ruleContext.AddErrorResult(GetChooseAMacroError(),
                        parentLocation.AppendNew(ControlSettingsPropertyLocationTable.TriggerMacroAfter));
                }
                else if (!ruleContext.Services.MacroService.Exists(_model.TriggerMacroAfter))
                {
                    ruleContext.AddErrorResult(GetMacroBeforeError(),
                        parentLocation.AppendNew(ControlSettingsPropertyLocationTable.TriggerMacroAfter));
                }
            }
        }

        private void CheckSafeSetting([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            // The operation message is checked only when operations are recorded, and
            // TitleSettingChecker's results are nested under the OperationMsg frame.
            if (!_model.IsRecordOperation)
            {
                return;
            }
            new TitleSettingChecker(_model.OperationMsg).Check(ruleContext,
                parentLocation.AppendNew(ControlSettingsPropertyLocationTable.OperationMsg));
        }

        private void CheckSound(IRuleContext ruleContext, Location parentLocation)
        {
            // When sound is on, AudioToPlay must exist in the audio service; otherwise one error
            // is added at AudioSelecter.
            if (_model.PlaySound && !ruleContext.Services.AudioService.Exists(_model.AudioToPlay))
            {
                ruleContext.AddErrorResult(GetAudioError(),
                    parentLocation.AppendNew(ControlSettingsPropertyLocationTable.AudioSelecter));
            }
        }

        private void CheckControlConditionSettings(IRuleContext ruleContext, Location parentLocation)
        {
            // This applies only to the Condition enable type. If none of logic, user level or user
            // permission is chosen, one error goes to ConditionsCanbe. The visibility condition is
            // still checked afterwards under GraphicsVisibilityCondition.
            if (_model.EnableType == ControlSettingsEnableType.Condition)
            {
                if ((!_model.VisibilityInfo.IsControlLogic) && (!_model.VisibilityInfo.IsControlUserLevel) && (!_model.VisibilityInfo.IsControlUserPermission))
                {
                    ruleContext.AddErrorResult(GetAtleastConditionError(),
                        parentLocation.AppendNew(ControlSettingsPropertyLocationTable.ConditionsCanbe));
                }
                new GraphiceVisibibiltyConditionCheker(_model.VisibilityInfo).Check(ruleContext,
                    parentLocation.AppendNew(
                        ControlSettingsPropertyLocationTable.GraphicsVisibilityCondition));
            }
        }

        /// <summary>
        /// These builders parse their ${res:...} reference into text again on every call and keep
        /// no cached result.
        /// </summary>
        public static string GetAtleastConditionError()
        {
            return StringParser.Parse("${res:请至少选择一种控制条件。}");
        }

        public static string GetChooseAnAudioError()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAnAudio}");
        }

        public static string GetChooseAMacroError()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}");
        }

        public static string GetMacroBeforeError()
        {
            return StringParser.Parse("${res:引用的宏不存在。}");
        }

        public static string GetAudioError()
        {
            return StringParser.Parse("${res:引用的音频文件不存在。}");
        }

        public static string GetDriveNotFoundError()
        {
            return ICSharpCode.Core.StringParser.Parse(@"${res:KeyboardNotExist}");
        }
    }
}
