/*
 * Validates a switch-change part by handing each of its sub-models to its own checker, all sharing
 * one rule context. Check first runs the normal-info checker. It then runs only the bit or the
 * word checker, chosen by the change type held in the normal info. After that come the graph,
 * dynamic graph, control, display and communication checkers, in a fixed order. Every child
 * checker receives the parent location extended by one frame from SwitchChangeLocationTable, so a
 * result can point at the section it came from. The only state kept is the model passed to the
 * constructor.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart
{
    using System;
    using Torvoto.Annotations;
    using Locating;
    using Rule;
    using SwitchChangePart;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Rule;

    /// <seealso cref="IChecker" />
    public class SwitchChangeChecker : IChecker
    {
        #region Fields

        /// <summary>
        /// The _model
        /// </summary>
        private readonly ISwitchChangeModel _model;
        #endregion

        #region Construct

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchChangeChecker"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="ArgumentNullException">model</exception>
        public SwitchChangeChecker([NotNull]ISwitchChangeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // The model is kept for the checker's lifetime and read again on each Check call, so
            // edits made to it between calls are seen by the next check.
            _model = model;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Checks the specified rule context.
        /// </summary>
        /// <param name="ruleContext">The rule context.</param>
        /// <param name="parentLocation">The parent location.</param>
        /// <exception cref="ArgumentNullException">
        /// ruleContext
        /// or
        /// parentLocation
        /// </exception>
        public void Check(IRuleContext ruleContext, FenviDor.Locating.Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Normal info is checked on every call and its SwitchChangeType is read just below, so
            // this sub-model must be non-null for Check to complete.
            new Normal.SwitchChangeNormalChecker(_model.SwitchChangeNormalInfo).Check(ruleContext, parentLocation.AppendNew(SwitchChangeLocationTable.SwitchChangeNormalInfo));

            // Only the sub-model matching the selected type is validated. With type Bit, whatever
            // the word info holds is not checked, and the reverse holds for Word. A type that is
            // neither skips both.
            if (_model.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit)
            {
                new Bit.SwitchChangeBitChecker(_model.SwitchChangeBitInfo).Check(ruleContext, parentLocation.AppendNew(SwitchChangeLocationTable.SwitchChangeBitInfo));
            }

            if (_model.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Word)
            {
                new Word.SwitchChangeWordChecker(_model.SwitchChangeWordInfo).Check(ruleContext, parentLocation.AppendNew(SwitchChangeLocationTable.SwitchChangeWordInfo));
            }

            // These five checks run whatever the change type is, and each builds a fresh checker
            // around the matching model property.
            new SwitchPart.GraphProperty.GraphPropertyChecker(_model.GraphProperty).Check(ruleContext, parentLocation.AppendNew(SwitchChangeLocationTable.GraphProperty));
            new Graphicses.DynamicGraph.DynamicGraphChecker(_model.DynamicGraphInfo).Check(ruleContext, parentLocation.AppendNew(SwitchChangeLocationTable.DynamicGraphInfo));
            new ControlSetting.ControlSettingsPropertyChecker(_model.ControlSettingsProperty).Check(ruleContext, parentLocation.AppendNew(SwitchChangeLocationTable.ControlSettingsProperty));
            new DisplaySettingsWithCondition.DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(SwitchChangeLocationTable.DisplaySettings));
            new CommunicationSetting.CommunicationSettingChecker(_model.CommunicationSetting).Check(ruleContext, parentLocation.AppendNew(SwitchChangeLocationTable.CommunicationSetting));
        }

        #endregion
    }

}
