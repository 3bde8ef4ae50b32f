/*
 * Resolves a location path inside a VNC client part to the data it names, and holds the frame
 * names used to build such paths. GetDataCore takes the first frame off the locating context and
 * matches it against the two tab frames of VNCClientLocationTable. It then passes the rest of the
 * context to a location manager for either the normal settings or the display settings. The
 * checker builds its locations from the same tab frames, so a location it reports can be resolved
 * here.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.VNCClientPart;

namespace FenviDor.Hmi.Models.Components.Parts.VNCClientPart
{
    public class VNCClientLocationManager : LocationManager, ILocationChecker
    {
        #region Constructor

        public VNCClientLocationManager([NotNull] IVNCClientModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #endregion
        #region Protected Method

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // Dequeue consumes the first frame, so the sub-manager only sees the frames below the
            // tab.
            LocationFrame locationFrame = locatingContext.Dequeue();
            var tabLocationFrame = locationFrame as TabItemLocationFrame;
            if (tabLocationFrame == VNCClientLocationTable.NormalSettings)
            {
                return new VNCClientNormalLocationManager(_model.NormalSettings).TryGetData(locatingContext, getData);
            }
            if (tabLocationFrame == VNCClientLocationTable.DisplaySettings)
            {
                return new Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
            }

            // A first frame that matches neither tab throws here instead of returning false.
            throw new NotRecognizedLocationFrameException(locationFrame);

        }

        #endregion
        /// <summary>
        /// 每个路径第一个节点一定是TabItemLocationFrame
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        /// <summary>
        /// Model whose NormalSettings and DisplaySettings are handed to the sub-managers; set once
        /// in the constructor.
        /// </summary>
        private readonly IVNCClientModel _model;
    }


    /// <summary>
    /// Every property builds a new frame object on each read rather than returning a stored
    /// instance.
    /// </summary>
    public class VNCClientLocationTable
    {
        public static TabItemLocationFrame NormalSettings
        {
            get
            {
                return new TabItemLocationFrame("NormalSettings");
            }
        }
        public static TabItemLocationFrame DisplaySettings
        { 
            get{ return new TabItemLocationFrame("DisplaySettings"); }
        }
        public static IdentityLocationFrame StartAddressView
        {
            get { return new IdentityLocationFrame("StartAddressView"); }
        }
        public static IdentityLocationFrame IpAddressInputView
        {
            get { return new IdentityLocationFrame("IpAddressInputView"); }
        }
        public static IdentityLocationFrame PortAddressView
        {
            get { return new IdentityLocationFrame("PortAddressView"); }
        }
        public static IdentityLocationFrame PasswordAddressView
        {
            get { return new IdentityLocationFrame("PasswordAddressView"); }
        }
     }
}
