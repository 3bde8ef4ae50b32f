/*
 * Resolves a location path inside an ellipse to the object it points at. GetDataCore takes the
 * next frame from the context. A tab frame for the dynamic graph, lamp or display setting passes
 * the remaining frames to that sub-model's own manager, while the component comment frame is
 * answered here. The result reaches the caller through the getData callback, and the boolean tells
 * whether the path resolved. CanLocate defers to the inherited IsLoactionValid.
 */
using System;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Ellipse;

namespace FenviDor.Hmi.Models.Components.Graphicses.Ellipse{
    public class EllipseLocationManager:LocationManager, ILocationChecker{
        /// <summary>
        /// Ellipse whose sub-models the tab frames select; never null after construction.
        /// </summary>
        private readonly IEllipseModel _model;
        public EllipseLocationManager([NotNull] IEllipseModel model){
            if (model == null){
                throw new ArgumentNullException(nameof(model));
            }
        
            _model = model;
        }
        
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null){
            // Dequeue consumes the frame, so the sub-manager chosen below sees only the frames
            // after the tab.
            LocationFrame locationFrame = locatingContext.Dequeue();
            TabItemLocationFrame tabItemLocationFrame = locationFrame as TabItemLocationFrame;
            if (tabItemLocationFrame != null){
                // EllipseLocationTable builds a new frame on every read, so these matches only
                // succeed if == compares frames by value rather than by reference.
                if (tabItemLocationFrame == EllipseLocationTable.DynamicGraph){
                    return new DynamicGraphLocationManager(_model.DynamicGraph).TryGetData(locatingContext, getData);
                }
                if (tabItemLocationFrame == EllipseLocationTable.Lamp){
                    return new LampForClosedLocationManager(_model.Lamp).TryGetData(locatingContext, getData);
                }
                if (tabItemLocationFrame == EllipseLocationTable.DisplayInfo){
                    return new DisplaySettingLocationManager(_model.DisplaySetting).TryGetData(locatingContext, getData);
                }
            }
            
            // The comment frame ends the path here. The comment is handed to getData, and the call
            // reports success even when getData is null.
            if (locationFrame as IdentityLocationFrame == ComponentBaseModel.LocationTable.Comment){
                getData?.Invoke(_model.Comment);
                return true;
            }
            
            throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
        }

        /// <inheritdoc />
        public bool CanLocate(LocatingContext locatingContext)
        {
            // Reports whether the context can be resolved, using the inherited check rather than
            // resolving it here.
            return IsLoactionValid(locatingContext);
        }
    }
}
