/*
 * Builds record entries for a window by sorting its graphics by ascending ZIndex and handing them,
 * with the build context, to the inherited BuildRecords.
 */
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;
using System;
using System.Collections.Generic;
using System.Linq;
using OperationRecordStrategies;
using BuildContexts;

namespace ZIndexOrdering
{
    internal class ZIndexOrderedOperationProvider : GraphicStrategy
    {
        public override IEnumerable<Tuple<string, int>> GetRecordEntries(IGraphicModel it, IBuildContext model)
        {
            // OrderBy is stable, so graphics with equal ZIndex keep their collection order: ZIndex
            // values 2, 0, 2 come out as 0, then both 2s as listed.
            IOrderedEnumerable<GraphicBaseModel> graphics = ((IEnumerable<GraphicBaseModel>)((GraphicContainerBaseModel)this.CastModel<HmiWindowModel>(it)).Graphics).OrderBy(t => t.ZIndex);
            return this.BuildRecords(graphics, model);
        }
    }
}
