/*
 * Runs rule checks on a switch model by giving the same rule context to a checker for each section
 * of the model. Each checker runs under its own child location, built from parentLocation and a
 * SwitchLocationTable frame. The sections are switch settings, indicator, graph, dynamic graph,
 * tag, control settings and display settings, in that order. Control settings are checked only
 * while SwitchSettings.UseSwitch is on. Graph and tag are checked here even though the address
 * provider does not search them.
 */
using System;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    public class SwitchChecker : IChecker
    {
        readonly ISwitchModel _model;

        public SwitchChecker([NotNull] ISwitchModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Both arguments are required; a null rule context or parent location throws before any
        /// section is checked.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");
            
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            new SwitchSettingsChecker(_model.SwitchSettings).Check(ruleContext, parentLocation.AppendNew(SwitchLocationTable.SwitchProperty));
            new IndicatorChecker(_model.NewIndicator).Check(ruleContext, parentLocation.AppendNew(SwitchLocationTable.Indicator));
            new GraphPropertyChecker(_model.GraphProperty).Check(ruleContext, parentLocation.AppendNew(SwitchLocationTable.Graph));
            new DynamicGraphChecker(_model.DynamicGraphInfo).Check(ruleContext, parentLocation.AppendNew(SwitchLocationTable.DynamicGraphInfo));
            new TagChecker(_model.NewTag).Check(ruleContext, parentLocation.AppendNew(SwitchLocationTable.TagProperty));
            // With the switch turned off, control settings are skipped, so none of their findings
            // reach the rule context.
            if (_model.SwitchSettings.UseSwitch)
                new ControlSettingsPropertyChecker(_model.ControlSettingsProperty).Check(ruleContext, parentLocation.AppendNew(SwitchLocationTable.ControlSettings));
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(SwitchLocationTable.DisplaySetting));
        }
    }
}
