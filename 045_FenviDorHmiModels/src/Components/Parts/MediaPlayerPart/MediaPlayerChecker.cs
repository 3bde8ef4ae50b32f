/*
 * Validates a media player model by handing each of its two settings groups to its own checker,
 * normal settings first and display settings second. Each child checker gets a location made by
 * appending that group's tab frame to the parent location, so its results point to the right tab.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart
{
    public class MediaPlayerChecker : IChecker
    {
        #region Fields

        private readonly IMediaPlayerModel _model;

        #endregion Fields

        #region Constructors
        public MediaPlayerChecker([NotNull] IMediaPlayerModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        #endregion Constructors

        #region Methods

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Null arguments are rejected before any child checker is created or run.
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            new MediaPlayerNormalChecker(_model.NormalSettings).Check(ruleContext, parentLocation.AppendNew(MediaPlayerLocationTable.NormalSettings));
            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(MediaPlayerLocationTable.DisplaySettings));
        }

        #endregion Methods
    }
}
