/*
 * Runs the rule checks of a VNC client part by handing each of its two settings sections to its
 * own checker. The constructor stores the model, and Check validates the normal settings and then
 * the display settings, giving each checker the parent location extended with that section's tab
 * frame from VNCClientLocationTable, so results point at the right tab.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.VNCClientPart;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.VNCClientPart
{
    public class VNCClientChecker : IChecker
    {
        #region Constructors

        public VNCClientChecker([NotNull] IVNCClientModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #endregion

        #region Public Method

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            // Both section checkers receive the same rule context, so their results end up in one
            // place.
            new VNCClientNormalChecker(_model.NormalSettings).Check(ruleContext, parentLocation.AppendNew(VNCClientLocationTable.NormalSettings));
            new Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionChecker(_model.DisplaySettings)
                .Check(ruleContext, parentLocation.AppendNew(VNCClientLocationTable.DisplaySettings));
        }

        #endregion

        #region Private Field

        private readonly IVNCClientModel _model;

        #endregion
    }
}
