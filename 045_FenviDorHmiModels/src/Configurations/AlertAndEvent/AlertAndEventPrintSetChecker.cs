/*
 * Validates the alarm print settings' three state-text references when automatic printing draws on
 * the text library. Each problem is reported through the rule context at a location built from the
 * caller's parent location. The constructor only keeps the model, and Check reads its flags and
 * IDs on every call, so results reflect the model as it is at check time. The location entries it
 * appends are the same three that AlertAndEventPrintSetLocationManager recognises.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;
    using System.Linq;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.TextLibrary;
    using FenviDor.Hmi.Models.Rule;
    public class AlertAndEventPrintSetChecker : IChecker
    {
        private readonly IAlertAndEventPrintSetModel _model;

        /// <summary>
        /// A null model is rejected here, so Check can dereference it without a guard.
        /// </summary>
        public AlertAndEventPrintSetChecker([NotNull]IAlertAndEventPrintSetModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            this._model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both flags must be set; with either one off, the method returns without reporting
            // anything, whatever the IDs hold.
            if (this._model.IsAutoPrint && this._model.IsUseTextLib)
            {
                // Each ID gets at most one error. An empty Guid reports the empty-item error and
                // skips the lookup. Otherwise the library items are scanned, and the missing-item
                // error is reported when no item has that ID. With all three IDs empty, three
                // errors are added in trigger, resume, confirm order.
                if (this._model.AlarmStateTriggerTextId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemCannotBeEmpty,
                                               parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlarmStateTriggerTextId));
                }
                else if (ruleContext.Services.TextLibraryService.Items.All(t => t.Id != this._model.AlarmStateTriggerTextId))
                {
                    ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemNotExsit,
                                               parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlarmStateTriggerTextId));
                }
                if (this._model.AlarmStateResumeTextId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemCannotBeEmpty,
                                               parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlarmStateResumeTextId));
                }
                else if (ruleContext.Services.TextLibraryService.Items.All(t => t.Id != this._model.AlarmStateResumeTextId))
                {
                    ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemNotExsit,
                                               parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlarmStateResumeTextId));
                }
                if (this._model.AlarmStateConfirmTextId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemCannotBeEmpty,
                                               parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlarmStateConfirmTextId));
                }
                else if (ruleContext.Services.TextLibraryService.Items.All(t => t.Id != this._model.AlarmStateConfirmTextId))
                {
                    ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemNotExsit,
                                               parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlarmStateConfirmTextId));
                }
            }
        }
    }
}
