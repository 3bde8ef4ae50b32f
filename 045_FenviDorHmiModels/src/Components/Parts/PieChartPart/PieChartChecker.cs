/*
 * Validates a pie chart model by running four sub-checkers in turn (normal settings, graph
 * property, dynamic graph and conditional display settings). Each works on its own part of the
 * model and gets a child location built from parentLocation and a PieChartLocationTable entry, so
 * any result it adds to the shared rule context points at that tab.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    public class PieChartChecker : IChecker
    {
        /// <summary>
        /// Model whose parts are handed to the sub-checkers; set once in the constructor and never
        /// null.
        /// </summary>
        private readonly IPieChartModel _model;

        public PieChartChecker([NotNull] IPieChartModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            new PieChartNormalChecker(_model.NormalSettings).Check(ruleContext, parentLocation.AppendNew(PieChartLocationTable.NormalSettings));

            new PieChartGraphPropertyChecker(_model.GraphProperty).Check(ruleContext, parentLocation.AppendNew(PieChartLocationTable.GraphProperty));

            new DynamicGraphChecker(_model.DynamicGraphInfo).Check(ruleContext, parentLocation.AppendNew(PieChartLocationTable.DynamicGraph));
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(PieChartLocationTable.DisplaySettings));
        }
    }
}
