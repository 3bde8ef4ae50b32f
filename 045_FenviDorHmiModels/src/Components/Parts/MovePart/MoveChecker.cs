/*
 * Validates a move part's settings by running a dedicated checker over each of its five sub-parts.
 * The checkers report into one shared rule context. Each sub-part is checked under a child
 * location built from parentLocation plus that sub-part's frame in MoveLocationTable.
 * MoveLocationManager resolves those same frames, so a location recorded during a check can later
 * be followed back to the sub-part it came from.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MovePart
{
    public class MoveChecker : IChecker
    {
        /// <summary>
        /// Rejecting a null model here lets Check use _model without testing it again.
        /// </summary>
        public MoveChecker([NotNull] IMoveModel model)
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

            // Each call gets a new location built by appending a frame to parentLocation, so
            // sub-part results do not share a path. The frame must match the sub-model handed to
            // the same checker, or reported locations will resolve to the wrong sub-part.
            new Normal.MovePartNormalChecker(_model.MovePartNormalInfo).Check(
                ruleContext, parentLocation.AppendNew(MoveLocationTable.MovePartNormalInfo));
            new Indicator.IndicatorChecker(_model.NewIndicator).Check(ruleContext,
                                                                      parentLocation.AppendNew(
                                                                          MoveLocationTable.IndicatorProperty));
            new Tag.TagChecker(_model.NewTag).Check(ruleContext,
                                                    parentLocation.AppendNew(MoveLocationTable.TagProperty));
            new SwitchPart.GraphProperty.GraphPropertyChecker(_model.GraphProperty).Check(ruleContext,
                                                                                          parentLocation.AppendNew(
                                                                                              MoveLocationTable.
                                                                                                  GraphProperty));
            new DisplaySettingsWithCondition.DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(
                ruleContext, parentLocation.AppendNew(MoveLocationTable.DisplaySettings));
        }

        private readonly IMoveModel _model;
    }
}
