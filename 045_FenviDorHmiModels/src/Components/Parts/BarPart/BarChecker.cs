/*
 * Validates a bar component by running one checker per section of the bar model in a fixed order:
 * generic settings, extension, dynamic graph, then display settings. Each checker runs under its
 * own tab frame appended to the parent location. The bar address search uses the same four frames,
 * and the bar location manager decodes them, so a rule hit reported here can be traced back to the
 * section that produced it.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.BarPart;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.BarPart
{
    public class BarChecker : IChecker
    {
        private readonly IBarModel _model;

        public BarChecker([NotNull] IBarModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Both arguments are required. Each call builds fresh sub-checkers over the stored model,
        /// so nothing carries over between checks.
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

            new BarGenericChecker(_model.Generic).Check(ruleContext, parentLocation.AppendNew(BarPartlocationTable.BarGeneric));
            new BarExtensionalChecker(_model.BarExtebsuonal).Check(ruleContext, parentLocation.AppendNew(BarPartlocationTable.BarExtensional));
            new DynamicGraphChecker(_model.DynamicGraphInfo).Check(ruleContext, parentLocation.AppendNew(BarPartlocationTable.DynamicGraph));
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings)
                .Check(ruleContext, parentLocation.AppendNew(BarPartlocationTable.DisplaySetting));
        }
    }
}
