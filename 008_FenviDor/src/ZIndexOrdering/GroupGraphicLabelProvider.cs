/*
 * Builds font runs for a group graphic by passing its child graphics, sorted by ascending ZIndex,
 * along with the same service host, to the inherited CreateLabelsForGraphics.
 */
using System.Collections.Generic;
using System.Linq;

using DuEe1cJQOGA7EwgDLRX;
using FtvxOI99gObSeaKTJtu;
using iHXbPQ1UWtUfeYq465;
using JdmqH03vFlnXJV8SXN;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;

namespace ZIndexOrdering
{
    internal class GroupGraphicLabelProvider : ComponentPartRenderer
    {
        #region Overrides of ComponentPartRenderer


        public override IEnumerable<FontRun> CreateLabels(IGraphicModel graphic, ServiceHost serviceHost)
        {
            var groupModel = GraphicCast.Cast<GroupGraphicModel>(graphic);
            // OrderBy is stable and deferred, so children with equal ZIndex keep their collection
            // order, and the sort happens only on enumeration.
            var sortedGraphics = groupModel.Graphics.OrderBy(child => child.ZIndex);
            return CreateLabelsForGraphics(sortedGraphics, serviceHost);
        }

        #endregion
    }
}
