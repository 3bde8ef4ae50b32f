/*
 * Runs rule checks over an ellipse by handing its dynamic graph, lamp and display setting
 * sub-models to their own checkers, in that order. Each checker receives the shared rule context
 * and a location made of parentLocation plus that sub-model's tab frame. These are the same frames
 * the address provider and location manager use, so a finding points at a tab
 * EllipseLocationManager can resolve.
 */
using System;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Locating;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Rule;

namespace FenviDor.Hmi.Models.Components.Graphicses.Ellipse{
    public class EllipseChecker : IChecker{
        /// <summary>
        /// Model checked on each call; the constructor refuses null.
        /// </summary>
        private readonly IEllipseModel _model;

        /// <inheritdoc />
        public EllipseChecker([NotNull] IEllipseModel model){
            if (model == null){
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        /// <inheritdoc />
        public void Check(IRuleContext ruleContext, Location parentLocation){
            // Both arguments are verified before any sub-checker runs, so a null argument fails
            // before anything reaches the rule context.
            if (ruleContext == null){
                throw new ArgumentNullException(nameof(ruleContext));
            }

            if (parentLocation == null){
                throw new ArgumentNullException(nameof(parentLocation));
            }

            new DynamicGraphChecker(_model.DynamicGraph).Check(ruleContext, parentLocation.AppendNew(EllipseLocationTable.DynamicGraph));
            new LampForClosedGraphChecker(_model.Lamp).Check(ruleContext, parentLocation.AppendNew(EllipseLocationTable.Lamp));
            new DisplaySettingChecker(_model.DisplaySetting).Check(ruleContext, parentLocation.AppendNew(EllipseLocationTable.DisplayInfo));
        }
    }
}
