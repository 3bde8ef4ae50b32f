/*
 * Validates a trend chart model by running six sub-checkers in a fixed order, each on one part of
 * the model, against the same rule context. Every sub-checker gets its own child location, built
 * by appending a TrendChartLocationTable entry to the parent, so each finding is tied to the chart
 * section it came from.
 */
namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart
{
    using System;
    using Torvoto.Annotations;
    using Components.Parts.DisplaySettingsWithCondition;
    using Components.Parts.HistoryDataPart.HistoryDataQuery;
    using Components.Parts.SamplingChannel;
    using FenviDor.Hmi.Components.Parts.TrendChartPart;
    using Components.Parts.TrendChartPart.TrendChartNormal;
    using Components.Parts.TrendChartPart.TrendChartScale;
    using FenviDor.Hmi.Rule;
    using Locating;
    using Rule;
    using FenviDor.Locating;

    public class TrendChartChecker : IChecker
    {
        private readonly ITrendChartModel _model;

        /// <summary>
        /// A null model is rejected at construction, so Check can read _model without further
        /// guards.
        /// </summary>
        public TrendChartChecker([NotNull] ITrendChartModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are validated before any sub-checker runs, so a null argument leaves
            // the context unchanged.
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            new TrendChartNormalChecker(_model.TrendChartNormalInfo)
                .Check(ruleContext, parentLocation.AppendNew(TrendChartLocationTable.NormalInfo));
            new SamplingChannelChecker(_model.SamplingChannel)
                .Check(ruleContext, parentLocation.AppendNew(TrendChartLocationTable.ChannelInfo));
            // The history query checker is given false as its second argument.
            new HistoryDataQueryChecker(_model.HistoryDataQueryInfo, false)
                .Check(ruleContext, parentLocation.AppendNew(TrendChartLocationTable.SearchAndExportInfo));
            // The scale checker receives the sampling channel as well as the scale info, so scale
            // rules are evaluated with the channel configuration at hand.
            new TrendChartScaleChecker(_model.TrendChartScaleInfo, _model.SamplingChannel)
                .Check(ruleContext, parentLocation.AppendNew(TrendChartLocationTable.ScaleInfo));
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings)
                .Check(ruleContext, parentLocation.AppendNew(TrendChartLocationTable.DisplaySettingsInfo));
            new TrendChartCursorWindowCheck(_model.TrendChartCursorWindowModel)
                .Check(ruleContext, parentLocation.AppendNew(TrendChartLocationTable.TrendChartCursorWindowModel));
        }
    }
}
