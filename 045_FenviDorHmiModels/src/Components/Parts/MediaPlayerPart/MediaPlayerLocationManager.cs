/*
 * Resolves a location path inside a media player model to the data it points at. The next frame in
 * the locating context picks the tab, and the rest of the context goes to the location manager for
 * that settings group, whose result is returned. Any frame other than the two known tabs raises an
 * exception.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart
{
    public class MediaPlayerLocationManager : LocationManager, ILocationChecker
    {
        #region Fields

        private readonly IMediaPlayerModel _model;

        #endregion Fields

        #region Constructors
        public MediaPlayerLocationManager([NotNull] IMediaPlayerModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        #endregion Constructors

        #region Methods

        #region ILocationHandler Members

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // Dequeue consumes the tab frame, so the child manager starts at the frame after it.
            var current = locatingContext.Dequeue();
            // The as cast yields null for any frame that is not a tab frame.
            var tabItemLocationFrame = current as TabItemLocationFrame;
            if (tabItemLocationFrame == MediaPlayerLocationTable.NormalSettings)
            {
                return new MediaPlayerNormalLocationManager(_model.NormalSettings).TryGetData(locatingContext, getData);
            }
            if (tabItemLocationFrame == MediaPlayerLocationTable.DisplaySettings)
            {
                return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
            }
            throw new FenviDor.Locating.NotRecognizedLocationFrameException(current);
        }

        /// <summary>
        /// Whether the context can be located is decided by the base class check.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        #endregion ILocationHandler Members

        #endregion Methods
    }
}
