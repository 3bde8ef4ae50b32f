/*
 * Validates an alert-and-event part and records each problem as an error in the rule context, at a
 * location under the part. It first checks every address that AlertAndEventNormalAddressProvider
 * reports. For the HistoryWithStatistics category, it then requires the project configuration to
 * enable saving event counts. Unless the part uses labels, it finally checks the text-library ids
 * of visible items in the current category, along with the model's confirm, trigger and resume
 * state texts. Each id must be set and must exist in the text library. The locations it reports
 * use frames that AlertAndEventNormalLocationManager resolves.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Services;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 常规报警与事件的检查器
    /// </summary>
    public class AlertAndEventNormalChecker : IChecker
    {

        /// <summary>
        /// 绑定的模型
        /// </summary>
        private readonly IAlertAndEventNormalModel _model;

        /// <summary>
        /// 初始化<see cref="AlertAndEventNormalChecker"/>的实例
        /// </summary>
        /// <param name="model">绑定的模型</param>
        /// <exception cref="ArgumentNullException"><paramref name="model" /> 为 <c>null</c>.</exception>
        public AlertAndEventNormalChecker([NotNull]IAlertAndEventNormalModel model)
        {
            if(model == null) throw new ArgumentNullException("model");
            this._model = model;
        }

        /// <summary>
        /// 对地址进行合规性检查
        /// </summary>
        /// <param name="ruleContext">规则上下文</param>
        /// <param name="parentLocation">父级位置</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            // The provider decides which addresses apply to the current category. A category that
            // exposes no address therefore produces no address checks.
            var addressProvider = new AlertAndEventNormalAddressProvider(_model);

            // Each result pairs an address with the location it was found at under parentLocation,
            // so any error points at that exact field.
            foreach (var result in addressProvider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(result.Address, ruleContext, result.Location, false);
            }

            // This category also depends on a project-wide setting, not only on the part's own
            // fields.
            if (_model.AlarmCategory == AlarmCategory.HistoryWithStatistics)
            {
                // isSave is null when no project is open, because of the null-conditional access
                // on CurrentProject.
                var isSave =
                    HmiServices.ProjectService.CurrentProject?.Services.ConfigurationService.GetConfigurationPropertyValue("AlertAndEventConfigInfo", new[] { "AlertAndEventGlobalSet", "HisDataSaveSet", "SaveEventCount" });

                // Anything other than a value that parses to true counts as not enabled. For
                // example, null, "False" or "yes" all add the error, while "True" or "true"
                // passes.
                if (isSave == null || !bool.TryParse(isSave.ToString(), out var result) || (result == false))
                {
                    ruleContext.AddErrorResult(HistoryDataNormalChecker.HistoryWithStatisticsError(),
                    parentLocation.AppendNew(AlertAndEventLocationTable.HistoryWithStatistics));
                }
            }

            // In label mode the text-library checks below do not apply, so the method stops here.
            if (_model.UseLabel)
                return;

            // This is the item collection for the current category. The method throws for a
            // category it does not map.
            var currentAlarmItemList = new AlertAndEventNormalLocationManager(_model).GetCurrentAlarmItemList();

            // Hidden items are skipped. The empty check and the existence check run independently,
            // and each adds its own error at the shared EventItems location.
            foreach (var item in currentAlarmItemList.Where(item => item.IsVisible))
            {
                if (item.TitleDescriptionId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(HistoryDataNormalChecker.TextLibItemCannotBeEmpty(),
                        parentLocation.AppendNew(AlertAndEventLocationTable.EventItems));
                }
                if (!ruleContext.Services.TextLibraryService.Items.Contains(item.TitleDescriptionId))
                {
                    ruleContext.AddErrorResult(HistoryDataNormalChecker.TextLibItemNotExist(),
                        parentLocation.AppendNew(AlertAndEventLocationTable.EventItems));
                }
            }

            // The ids checked below are model-level fields, yet the checks run once per matching
            // item. For example, two visible ConfirmStatus items with an empty confirm text each
            // add that error.
            foreach (var item in currentAlarmItemList.Where(t =>
                (t.AlertAndEventType == GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.ConfirmStatus
                 || t.AlertAndEventType == GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.TriggerStatus)
                && t.IsVisible))
            {
                // A confirm-status item needs both the confirmed-state text and the to-confirm
                // text.
                if (item.AlertAndEventType == GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.ConfirmStatus)
                {
                    if (_model.AlarmStateConfirmTextId == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(HistoryDataNormalChecker.TextLibItemCannotBeEmpty(),
                        parentLocation.AppendNew(AlertAndEventLocationTable.AlarmStateConfirmText));
                    }
                    if (!ruleContext.Services.TextLibraryService.Items.Contains(_model.AlarmStateConfirmTextId))
                        ruleContext.AddErrorResult(HistoryDataNormalChecker.TextLibItemNotExist(),
                        parentLocation.AppendNew(AlertAndEventLocationTable.AlarmStateConfirmText));
                    if (_model.AlarmToConfirmTextId == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(HistoryDataNormalChecker.TextLibItemCannotBeEmpty(),
                        parentLocation.AppendNew(AlertAndEventLocationTable.AlarmToConfirmText));
                    }
                    if (!ruleContext.Services.TextLibraryService.Items.Contains(_model.AlarmToConfirmTextId))
                        ruleContext.AddErrorResult(HistoryDataNormalChecker.TextLibItemNotExist(),
                        parentLocation.AppendNew(AlertAndEventLocationTable.AlarmToConfirmText));
                }
                // A trigger-status item needs both the triggered-state text and the resumed-state
                // text.
                if (item.AlertAndEventType == GraphicsDesigner.Presentation.Shapes.AlertAndEventTypes.TriggerStatus)
                {
                    if (_model.AlarmStateTriggerTextId == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(HistoryDataNormalChecker.TextLibItemCannotBeEmpty(),
                            parentLocation.AppendNew(AlertAndEventLocationTable.AlarmStateTriggerText));
                    }
                    if (!ruleContext.Services.TextLibraryService.Items.Contains(_model.AlarmStateTriggerTextId))
                        ruleContext.AddErrorResult(HistoryDataNormalChecker.TextLibItemNotExist(),
                            parentLocation.AppendNew(AlertAndEventLocationTable.AlarmStateTriggerText));
                    if (_model.AlarmStateResumeTextId == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(HistoryDataNormalChecker.TextLibItemCannotBeEmpty(),
                            parentLocation.AppendNew(AlertAndEventLocationTable.AlarmStateResumeText));
                    }
                    if (!ruleContext.Services.TextLibraryService.Items.Contains(_model.AlarmStateResumeTextId))
                        ruleContext.AddErrorResult(HistoryDataNormalChecker.TextLibItemNotExist(),
                            parentLocation.AppendNew(AlertAndEventLocationTable.AlarmStateResumeText));
                }
            }
        }

    }
}
