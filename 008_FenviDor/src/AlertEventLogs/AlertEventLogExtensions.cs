/*
 * Builds an event-log table from alert-and-event models, one entry per model in enumeration order,
 * all sharing one translator and context.
 */
using System;
using System.Collections.Generic;
using AlertEventExport;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;

namespace AlertEventLogs
{
    static class AlertEventLogExtensions
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static EvtLogOffsTab ToEventLogTable(this IEnumerable<AlertAndEventItemModel> items, object translator, object buildContext)
        {
            // Checked before enumerating, so a null context fails even for an empty sequence.
            if (buildContext == null) throw new ArgumentNullException("buildContext");
            var dt = new EvtLogOffsTab();
            foreach (var i in items)
                dt.References.Add(AlertEventBuilder.BuildEventLog(i, translator, buildContext));
            return dt;
        }
    }
}
