/*
 * Builds a StateCollection for a graph with one entry per graph status, in index order. Each entry
 * comes from StateBuilderFactory.Build, paired with the GraphStateModel whose Index equals that
 * position. The pairing is null when no model matches or when states is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
namespace GraphStates
{
    static class GraphStateBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static StateCollection BuildGraphStates(this object graph, object context, System.Windows.Size size, IEnumerable<GraphStateModel> states, object options)
        {
            var collection = new StateCollection()
            {
                States = new StateList()
            };

            var count = ((FenviDor.Hmi.Models.GraphModel)graph).GraphStatuses.Count;
            for (int i = 0; i < count; i++)
            {
                // FirstOrDefault keeps the first match, so later models with a duplicate Index are
                // ignored.
                GraphStateModel state = states?.FirstOrDefault(t => t.Index == i);
                ((IStateList<StateEntry>)collection.States).GetItems().Add(StateBuilderFactory.Build(((FenviDor.Hmi.Models.GraphModel)graph).GraphStatuses[i], graph, context, size, state, options));
            }

            return collection;
        }
    }
}
