/*
 * Validates one plan task model and adds error results to a rule context, at locations built under
 * a parent location the caller supplies. Check first walks every address that
 * PlanTaskDetailsAddressProvider yields for the model and hands each one to AddressUtils.Check. It
 * then checks the macro, pop-up window and audio references in the start and end execution
 * settings. For each reference whose use flag is on, an empty Guid and a Guid the matching service
 * does not know are tested separately. Error locations follow the path parent, ExcuteInfos, start
 * or end tab, then the id frame, which is the path PlanTaskDetailsLocationManager resolves.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    /// <summary>
    /// The only state is the model given at construction. Each call to Check reads the model's
    /// current values, so one instance can check the same model again after it changes.
    /// </summary>
    public class PlanTaskDetailsChecker : IChecker
    {
        private readonly IPlanTaskModel _model;
        /// <summary>
        /// The model is required. A null argument throws ArgumentNullException at once instead of
        /// failing later inside Check.
        /// </summary>
        public PlanTaskDetailsChecker([NotNull]IPlanTaskModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #region IChecker 成员
        /// <summary>
        /// Both arguments are validated before any result is added, so a null context or location
        /// throws with no partial output. Findings accumulate in ruleContext through
        /// AddErrorResult, and the method returns nothing.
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

            // The provider is built per call from the same model, so the addresses reflect the
            // model as it is now. Each search result carries its own location, and the address
            // check reports against that location, not against parentLocation.
            var provider = new PlanTaskDetailsAddressProvider(_model);
            foreach (var searchResult in provider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);
            }

            // The start macro is checked only when enabled. A disabled macro with an empty or
            // stale id produces no error.
            if (_model.AtStartExcuteInfo.IsUseMacro)
            {
                // The empty-Guid test and the existence test below are two separate ifs, not
                // if/else. An empty id therefore still goes to the service lookup, and both
                // results can be added.
                if (_model.AtStartExcuteInfo.MacroID == Guid.Empty)
                {
                    ruleContext.AddErrorResult(MacroCannotBeNull,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtStartExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.StartMacroID));
                }

                // Existence is asked of the macro service held by the rule context, not of the
                // model. The error is reported at the same StartMacroID location as the empty-id
                // error.
                if (!ruleContext.Services.MacroService.Exists(_model.AtStartExcuteInfo.MacroID))
                {
                    ruleContext.AddErrorResult(MacroNotExsit,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtStartExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.StartMacroID));
                }
            }

            // The pop-up window uses the same two independent tests, against WindowService,
            // reported at StartWindowId.
            if (_model.AtStartExcuteInfo.IsUsePopWindow)
            {
                if (_model.AtStartExcuteInfo.WindowId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(WindowCannotBeNull,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtStartExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.StartWindowId));
                }

                if (!ruleContext.Services.WindowService.Exists(_model.AtStartExcuteInfo.WindowId))
                {
                    ruleContext.AddErrorResult(WindowNotExsit,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtStartExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.StartWindowId));
                }
            }

            // Audio follows the same pattern, using AudioService and reporting at StartAudioID.
            if (_model.AtStartExcuteInfo.IsUseAudio)
            {
                if (_model.AtStartExcuteInfo.AudioID == Guid.Empty)
                {
                    ruleContext.AddErrorResult(AudioCannotBeNull,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtStartExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.StartAudioID));
                }

                if (!ruleContext.Services.AudioService.Exists(_model.AtStartExcuteInfo.AudioID))
                {
                    ruleContext.AddErrorResult(AudioNotExsit,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtStartExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.StartAudioID));
                }
            }

            // The end-of-task block repeats the three start checks against AtEndExcuteInfo. Only
            // the tab frame (AtEndExcuteInfo) and the End* id frames differ, so a change to one
            // block usually needs the same change in the other.
            if (_model.AtEndExcuteInfo.IsUseMacro)
            {
                if (_model.AtEndExcuteInfo.MacroID == Guid.Empty)
                {
                    ruleContext.AddErrorResult(MacroCannotBeNull,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtEndExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.EndMacroID));
                }

                if (!ruleContext.Services.MacroService.Exists(_model.AtEndExcuteInfo.MacroID))
                {
                    ruleContext.AddErrorResult(MacroNotExsit,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtEndExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.EndMacroID));
                }
            }

            if (_model.AtEndExcuteInfo.IsUsePopWindow)
            {
                if (_model.AtEndExcuteInfo.WindowId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(WindowCannotBeNull,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtEndExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.EndWindowId));
                }

                if (!ruleContext.Services.WindowService.Exists(_model.AtEndExcuteInfo.WindowId))
                {
                    ruleContext.AddErrorResult(WindowNotExsit,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtEndExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.EndWindowId));
                }
            }

            if (_model.AtEndExcuteInfo.IsUseAudio)
            {
                if (_model.AtEndExcuteInfo.AudioID == Guid.Empty)
                {
                    ruleContext.AddErrorResult(AudioCannotBeNull,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtEndExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.EndAudioID));
                }

                if (!ruleContext.Services.AudioService.Exists(_model.AtEndExcuteInfo.AudioID))
                {
                    ruleContext.AddErrorResult(AudioNotExsit,
                                               parentLocation.AppendNew(PlanTaskConfigLocationTable.ExcuteInfos)
                                                             .AppendNew(PlanTaskConfigLocationTable.AtEndExcuteInfo)
                                                             .AppendNew(
                                                                 PlanTaskConfigLocationTable.EndAudioID));
                }
            }
        }
        #endregion

        /// <summary>
        /// Each message property is static and calls Parse on its ${res:...} text on every read.
        /// Nothing is cached here.
        /// </summary>
        public static string MacroCannotBeNull
        {
            get { return "${res:ScheduleTask.MacroCannotBeNull}".Parse(); }
        }

        /// <summary>
        /// Used when the macro service does not find the id. MacroCannotBeNull covers the case
        /// where the id is Guid.Empty.
        /// </summary>
        public static string MacroNotExsit
        {
            get { return "${res:引用的宏不存在。}".Parse(); }
        }

        public static string WindowCannotBeNull
        {
            get { return "${res:FenviDor.HMI.PLCControlProperty.WindowsIdWarning}".Parse(); }
        }

        /// <summary>
        /// Used when WindowService does not find the id. WindowCannotBeNull covers the empty Guid.
        /// </summary>
        public static string WindowNotExsit
        {
            get { return "${res:引用的窗口不存在}".Parse(); }
        }

        public static string AudioCannotBeNull
        {
            get { return "${res:ScheduleTask.SoundCannotBeNull}".Parse(); }
        }

        /// <summary>
        /// Used when AudioService does not find the id. AudioCannotBeNull covers the empty Guid.
        /// </summary>
        public static string AudioNotExsit
        {
            get { return "${res:引用的音频文件不存在}".Parse(); }
        }
    }
}
