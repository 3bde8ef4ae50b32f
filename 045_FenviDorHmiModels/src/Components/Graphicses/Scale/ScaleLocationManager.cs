/*
 * Resolves a location path inside a scale component to the data it points at. GetDataCore takes
 * one frame off the locating context. If that frame is the normal-info or display-setting tab
 * frame, it hands the rest of the context to that part's own location manager, which reads the
 * further frames. Any other frame raises NotRecognizedLocationFrameException, and CanLocate defers
 * to the base class's IsLoactionValid.
 */
#region using

using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Hmi.Components.Graphicses.Scale;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Scale
{
    public class ScaleLocationManager : LocationManager, ILocationChecker
    {
        private readonly IScaleModel _model;

        public ScaleLocationManager([NotNull]IScaleModel model)
        {
            #region Contracts

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            #endregion

            _model = model;
        }

        protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            #region Contracts

            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            #endregion

            // The frame is dequeued before delegating so that the child manager sees only the
            // remaining frames of the path.
            var locationFrame = locatingContext.Dequeue();
            var tabItemLocationFrame = locationFrame as TabItemLocationFrame;

            if (tabItemLocationFrame == ScaleLocationTable.NormalInfo)
            {
                return new ScaleNormalLocationManager(_model.NormalInfo).TryGetData<object>(locatingContext, getData);
            }
            if (tabItemLocationFrame == ScaleLocationTable.DisplaySetting)
            {
                return new DisplaySettingLocationManager(_model.DisplaySetting).TryGetData<object>(locatingContext, getData);
            }
            // A frame that is not a TabItemLocationFrame reaches this point with a null cast
            // result, and that null is what the exception receives.
            throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
        }

        public bool CanLocate(Hmi.Locating.LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
