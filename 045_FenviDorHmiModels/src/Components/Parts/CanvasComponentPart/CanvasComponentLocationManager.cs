/*
 * Resolves a location path inside a canvas component. It takes the next frame from the locating
 * context and matches it against the three tab frames of CanvasComponentLocationTable. It then
 * passes the rest of the context to the location manager of that tab's part, which continues the
 * walk and reports the data it finds through getData.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart
{
    public class CanvasComponentLocationManager : LocationManager, ILocationChecker
    {
        private readonly ICanvasComponentModel _model;

        public CanvasComponentLocationManager([NotNull] ICanvasComponentModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // Dequeue removes the frame, so the sub-manager receives only the frames after the
            // tab. A frame of any other type becomes null here.
            var locationFrame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (locationFrame != null)
            {
                // Each table property creates a new frame, so these tests depend on how
                // TabItemLocationFrame defines ==.
                if (locationFrame == CanvasComponentLocationTable.NormalInfo)
                {
                    return new CanvasNormalInfoLocationManager(_model.NormalInfo).TryGetData(locatingContext, getData);
                }
                if (locationFrame == CanvasComponentLocationTable.DisplaySetting)
                {
                    return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
                }
                if (locationFrame == CanvasComponentLocationTable.DynamicGraphInfo)
                {
                    return new DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
                }
            }
            // A frame that is not a tab frame, or a tab other than the three, ends here. For a
            // frame that is not a tab frame, the exception receives null.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            // Delegates to the base class's validity test on the same context.
            return IsLoactionValid(locatingContext);
        }
    }
}
