/*
 * Validates an alert-and-event configuration by handing each part to its own checker, together
 * with the rule context and a location path. Each path is built from the parent location plus
 * frames from AlertAndEventConfigLocationTable. Items are checked one at a time under
 * AlertAndEventItems and the item's GUID. The history-save, counter and print parts of the global
 * set are then checked under AlertAndEventGlobalSet and their tab frame, and database-operation
 * settings only when enabled. These frame sequences match the ones
 * AlertAndEventConfigLocationManager dequeues when it resolves a location.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    public class AlertAndEventConfigChecker : IChecker
    {
        private readonly IAlertAndEventConfigModel _model;

        /// <summary>
        /// A null model is rejected here, so Check can dereference _model without testing it again.
        /// </summary>
        public AlertAndEventConfigChecker([NotNull] IAlertAndEventConfigModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Default entry point: checks the items as well as the global set.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            Check(ruleContext, parentLocation, true);
        }

        /// <summary>
        /// Passing false for needCheckItems skips the per-item checks but still checks every
        /// global-set part; a null ruleContext or parentLocation throws before anything is checked.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation, bool needCheckItems)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            if (needCheckItems)
            {
                // The items are materialized once so Count and indexing can be used;
                // Enumerable.ToList throws if AlertAndEventItems is null.
                var aleList = _model.AlertAndEventItems.ToList();
                for (int i = 0; i < aleList.Count; i++)
                {
                    // Each item's path is parentLocation, then AlertAndEventItems, then a GUID
                    // frame built from that item's Id, which is the shape the location manager
                    // expects.
                    new AlertAndEventItemChecker(aleList[i]).Check(ruleContext, parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlertAndEventItems).AppendNew(AlertAndEventConfigLocationTable.GetGuidLocationFrame(aleList[i].Id)));
                }
            }

            // These three checks run whatever needCheckItems is; each path is
            // AlertAndEventGlobalSet followed by that part's tab frame.
            new HistoryDataSaveChecker(_model.AlertAndEventGlobalSet.HisDataSaveSet).Check(ruleContext, parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlertAndEventGlobalSet).AppendNew(AlertAndEventConfigLocationTable.HisDataSaveSet));
            new AlertAndEventCounterSetChecker(_model.AlertAndEventGlobalSet.EventCounterSet).Check(ruleContext, parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlertAndEventGlobalSet).AppendNew(AlertAndEventConfigLocationTable.EventCounterSet));
            new AlertAndEventPrintSetChecker(_model.AlertAndEventGlobalSet.EventPrintSet).Check(ruleContext, parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlertAndEventGlobalSet).AppendNew(AlertAndEventConfigLocationTable.EventPrintSet));

            // Database-operation settings are checked only when UseDbOpeartion is set; their path
            // adds HistoryDataSaveLocationTable.DbOperation under the history-save path.
            if (_model.AlertAndEventGlobalSet.HisDataSaveSet.DbOperationData.UseDbOpeartion)
            {
                new DbOperationChecker(_model.AlertAndEventGlobalSet.HisDataSaveSet.DbOperationData).Check(ruleContext, parentLocation.AppendNew(AlertAndEventConfigLocationTable.AlertAndEventGlobalSet).AppendNew(AlertAndEventConfigLocationTable.HisDataSaveSet).AppendNew(HistoryDataSaveLocationTable.DbOperation));
            }
        }
    }
}
