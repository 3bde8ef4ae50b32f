/*
 * Packs every status of a GraphModel into the state table of a new GLibItm. Statuses are converted
 * in index order, and each is paired with the group state whose Index matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using Size = System.Windows.Size;

namespace GraphStates
{
    internal static class GraphStateBuilder
    {
        /// <summary>
        /// 封装状态组
        /// </summary>
        public static GLibItm BuildGraphStates(this object graph, object rm, Size s,
            IEnumerable<GraphStateModel> groupState, object xxx)
        {
            var gm = (GraphModel) graph;
            var packed = new GLibItm
            {
                _states = new GStateItmOffsTab()
            };

            var gcnt = gm.GraphStatuses.Count;
            for (var i = 0; i < gcnt; i++) // 对于g组中的所有状态
            {
                // A null groupState, or one with no matching Index, passes null to the converter.
                var gstate = groupState?.FirstOrDefault(t => t.Index == i); // 拿到对应的状态
                // The casts require rm to be an IBuildContext and xxx an IGraphicElementBuilder.
                // Items are appended in loop order, so a table position equals the status index.
                packed._states.References.Add(
                    GraphStatePublishing.GraphStateConverters.ToGraphStateItem(gm.GraphStatuses[i], gm, (BuildContexts.IBuildContext)rm, s, gstate, (GraphicBuilders.IGraphicElementBuilder)xxx));
            }

            return packed;
        }
    }
}
