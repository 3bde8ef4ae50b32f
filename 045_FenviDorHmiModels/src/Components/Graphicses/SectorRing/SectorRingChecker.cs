/*
 * Runs the rule checks of a sector ring by delegating to the checkers of its dynamic-graph, lamp
 * and display-setting parts. Each checker gets the parent location extended by the part's
 * SectorRingLocationTable frame, so that issues it reports point into that part.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.SectorRing
{
    public class SectorRingChecker : IChecker
    {
        private readonly ISectorRingModel _model;

        public SectorRingChecker([NotNull]ISectorRingModel model)
        {
            #region Contracts

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            #endregion

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            #region Contracts

            // Both arguments are checked for null before any child check runs, so a null argument
            // fails here rather than partway through the child checks.
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            #endregion

            // Children are checked in a fixed order: dynamic graph, lamp, then display setting.
            // The frames appended match those that SectorRingLocationManager uses to resolve each
            // part.
            new DynamicGraphChecker(_model.DynamicGraph).Check(ruleContext, parentLocation.AppendNew(SectorRingLocationTable.DynamicGraph));

            new LampForClosedGraphChecker(_model.Lamp).Check(ruleContext, parentLocation.AppendNew(SectorRingLocationTable.Lamp));

            new DisplaySettingChecker(_model.DisplaySetting).Check(ruleContext, parentLocation.AppendNew(SectorRingLocationTable.DisplayInfo));
        }
    }
}
