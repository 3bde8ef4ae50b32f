/*
 * Maps each plan task model to a plan log using the shared context and collects the logs, in input
 * order, into one new PlanSeg.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;

namespace PlanSegmentConversion
{
    internal static class PlanSegmentExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static PlanSeg ToPlanSegment(this global::System.Collections.Generic.IEnumerable<FenviDor.Hmi.Models.Configurations.PlanTask.PlanTaskModel> plans, object context)
        {
            // An empty sequence returns a PlanSeg with nothing added to References.
            PlanSeg s = new PlanSeg();
            foreach (var plan in plans)
            {
                s.References.Add(PlanLogBuilder.PlanLogMapper.ToPlanLog(plan, context));
            }
            return s;
        }
    }
}
