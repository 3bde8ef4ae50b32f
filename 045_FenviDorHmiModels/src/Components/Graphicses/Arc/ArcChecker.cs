/*
 * Runs rule checks over an arc component. Each of its three parts, the dynamic graph, the lamp and
 * the display setting, goes to that part's checker together with the parent location extended by
 * the part's tab frame. All checkers share the one rule context, and the locations use the same
 * ArcLocationTable frames that ArcLocationManager resolves.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Arc;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Graphicses.Arc
{
    public class ArcChecker:IChecker
    {
        private readonly IArcModel _model;

        public ArcChecker([NotNull]IArcModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;

        }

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

            // Parts are checked in the same order in which ArcAddressProvider lists their
            // addresses: dynamic graph, lamp, display setting.
            var addressChecker = new DynamicGraphChecker(_model.DynamicGraph);
            addressChecker.Check(ruleContext, parentLocation.AppendNew(ArcLocationTable.DynamicGraph));

            var lampAddressChecker = new LampForUnClosedGraphChecker(_model.Lamp);
            lampAddressChecker.Check(ruleContext, parentLocation.AppendNew(ArcLocationTable.Lamp));

            var displaySetting = new DisplaySettingChecker(_model.DisplaySetting);
            displaySetting.Check(ruleContext, parentLocation.AppendNew(ArcLocationTable.DisplayInfo));
        }
    }
}
