/*
 * Validates a disk curve component by running the checker of each of its four sections against the
 * shared rule context, so every problem found is recorded there rather than returned. Each
 * section's location is the parent location plus the same tab frame that the address provider and
 * location manager use, which lets a reported error be traced back to the right tab.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.DiskCurvePart;
    using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
    using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;

    public class DiskCurveChecker : IChecker
    {
        private readonly IDiskCurveModel _model;

        public DiskCurveChecker([NotNull] IDiskCurveModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// Both arguments are required. Sections are checked in tab order, and errors in one
        /// section do not stop the next.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            (new DiskCurveNormalChecker(_model.NormalInfo)).Check(ruleContext, parentLocation.AppendNew(DiskCurveLocationTable.NormalInfo));
            (new SamplingChannelChecker(_model.SamplingChannel)).Check(ruleContext,
                parentLocation.AppendNew(DiskCurveLocationTable.TrendChartChannelInfo));
            (new HistoryDataQueryChecker(_model.HistoryDataQueryInfo, false)).Check(ruleContext,
                parentLocation.AppendNew(DiskCurveLocationTable.HistoryDataQueryInfo));
            (new DisplaySettingsWithConditionChecker(_model.DisplaySettings)).Check(ruleContext,
                parentLocation.AppendNew(DiskCurveLocationTable.DisplaySettings));
        }
    }

}
