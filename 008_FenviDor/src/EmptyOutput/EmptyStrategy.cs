/*
 * Fallback strategy that yields no operation-record entries for any graphic it receives,
 * regardless of the build context passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FenviDor.Hmi.Components;

using OperationRecordStrategies;

namespace EmptyOutput {
    class EmptyStrategy : GraphicStrategy {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel graphic, BuildContexts.IBuildContext buildContext) {
            return Enumerable.Empty<Tuple<string, int>>();
        }
    }
}
