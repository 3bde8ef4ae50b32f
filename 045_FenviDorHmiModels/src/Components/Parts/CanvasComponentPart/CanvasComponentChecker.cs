/*
 * Validates a canvas component by running the checkers of its normal-info, display-settings and
 * dynamic-graph parts, in that order. Each checker gets the parent location extended by its tab
 * frame from CanvasComponentLocationTable, so every error recorded in the rule context points to
 * the tab it belongs to.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart
{
    /// <summary>
    /// 画布检查
    /// </summary>
    public class CanvasComponentChecker : IChecker
    {
        private readonly ICanvasComponentModel _model;
        public CanvasComponentChecker([NotNull] ICanvasComponentModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Both arguments are required. A null one throws before any part is checked, so no results
        /// from this call reach the rule context.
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
            
            // A new checker is built for each call, and none keeps state between checks.
            new CanvasComponentNormalChecker(_model.NormalInfo)
                .Check(ruleContext, parentLocation.AppendNew(CanvasComponentLocationTable.NormalInfo));

            new DisplaySettingsWithConditionChecker(_model.DisplaySettings)
                 .Check(ruleContext, parentLocation.AppendNew(CanvasComponentLocationTable.DisplaySetting));

             new DynamicGraphChecker(_model.DynamicGraphInfo)
                .Check(ruleContext, parentLocation.AppendNew(CanvasComponentLocationTable.DynamicGraphInfo));
        }
    }
}
