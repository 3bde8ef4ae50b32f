/*
 * Turns a sequence of alert and event item models into an event log offset table. It adds one
 * reference per model, built by AlertEventExporter.BuildEventLog, in enumeration order.
 */
using System;
using System.Collections.Generic;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using LabelTextExport;

namespace AlertEvents.Converters
{
    internal static class AlertEventLogExtensions
    {
        public static EvtLogOffsTab ToEventLogTable(this IEnumerable<AlertAndEventItemModel> alertAndEventModels, object exportArgs, object buildContext)
        {
            // This check runs before enumeration, so a missing context fails at once, even for an
            // empty sequence; exportArgs is not checked.
            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }

            var table = new EvtLogOffsTab();
            foreach (var alertAndEventModel in alertAndEventModels)
            {
                table.References.Add(AlertEventExporter.BuildEventLog(alertAndEventModel, (AlertAndEventDisplaySetModel)exportArgs, (BuildContexts.IBuildContext)buildContext));
            }

            return table;
        }
    }
}
