/*
 * Runs the rule checks of a meter by handing the rule context to one checker per part, each under
 * a child location named by a MeterLocationTable frame, so a reported problem points at the part
 * it came from.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart
{
    public class MeterChecker : IChecker
    {
        private readonly IMeterModel _model;

        public MeterChecker([NotNull]IMeterModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            _model = model;

        }

        /// <summary>
        /// Both arguments are required. The three checks then run in a fixed order: normal
        /// settings, dynamic graph, display conditions.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) { throw new ArgumentNullException("ruleContext"); }
            if (parentLocation == null) { throw new ArgumentNullException("parentLocation"); }

            new MeterNormalChecker(_model.MeterNormalInfo).Check(ruleContext, parentLocation.AppendNew(MeterLocationTable.MeterNormal));
            new DynamicGraphChecker(_model.DynamicGraphInfo).Check(ruleContext, parentLocation.AppendNew(MeterLocationTable.DynamicGraph));
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(MeterLocationTable.DisplaySetting));
        }
    }
}
