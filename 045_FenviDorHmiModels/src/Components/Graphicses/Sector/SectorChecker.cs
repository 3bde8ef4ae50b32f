/*
 * Validates a sector graphic by running the checkers of its dynamic graph, lamp and display
 * setting parts. Each checker reports into the shared rule context under that part's tab frame
 * appended to the parent location.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Graphicses.Sector;

namespace FenviDor.Hmi.Models.Components.Graphicses.Sector
{
    public class SectorChecker : IChecker
    {
        private readonly ISectorModel _model;

        public SectorChecker([NotNull]ISectorModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Both arguments are rejected with ArgumentNullException before any part is checked. The
        /// parts are then checked in a fixed order, so results come from the dynamic graph first,
        /// the lamp second and the display setting last.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            #region Contracts
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            #endregion

            new DynamicGraphChecker(_model.DynamicGraph).Check(ruleContext, parentLocation.AppendNew(SectorLocationTable.DynamicGraph));
            new LampForClosedGraphChecker(_model.Lamp).Check(ruleContext, parentLocation.AppendNew(SectorLocationTable.Lamp));
            new DisplaySettingChecker(_model.DisplaySetting).Check(ruleContext, parentLocation.AppendNew(SectorLocationTable.DisplayInfo));
        }
    }
}
