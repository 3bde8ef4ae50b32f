/*
 * Flattens a group's records: its children, sorted by ascending ZIndex, each go to their own
 * strategy, so nested groups recurse.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;

using OperationRecordStrategies;

namespace GroupOrdering {
    class GroupOrderingStrategy : GraphicStrategy {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel graphic, BuildContexts.IBuildContext buildContext) {
            // The sort is stable, so ZIndex 3,1,1 gives both 1s in their original order, then 3.
            var orderedGraphic = CastModel<GroupGraphicModel>(graphic).Graphics.OrderBy(t => t.ZIndex);
            return BuildRecords(orderedGraphic, buildContext);
        }
    }
}
