/*
 * Holds per-instance state for this partial class: a tag, builder-info lists for monitor points
 * and internal variables, and one shared object.
 */
using System.Collections.Generic;
using FenviDor.Build.IotMqttBuilder;
using FenviDor.Hmi.Models;
using FenviDor.Models;
using Newtonsoft.Json;

namespace Accessors
{
    internal partial class PropertyAccessors
    {
        private object contextTag = null;
        /// <summary>
        /// Both lists stay null until other code assigns them.
        /// </summary>
        private List<MonitorPointBuilderInfo> monitorPointInfos;
        private List<InternalVariableBuilderInfo> internalVariableInfos;

        /// <summary>
        /// Static, so every instance shares this one object.
        /// </summary>
        private static object cachedFallbackName = new object();
    }
}
