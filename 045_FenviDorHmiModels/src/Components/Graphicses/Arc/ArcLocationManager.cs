/*
 * Resolves a location path inside an arc component. The first frame is dequeued. A tab frame for
 * the dynamic graph, lamp or display setting passes the remaining path to that part's location
 * manager, while the shared Comment identity frame hands the model's comment to the callback.
 * CanLocate reports whether a path resolves, using the base class's IsLoactionValid.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.Arc;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Arc
{
    public class ArcLocationManager:LocationManager,ILocationChecker
    {
        private readonly IArcModel _model;

        public ArcLocationManager([NotNull]IArcModel model)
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

            // Dequeue is called without a type argument because an arc path may start with either
            // a tab frame or an identity frame.
            var frame = locatingContext.Dequeue();
            var frameAsTableItem = frame as TabItemLocationFrame;

            // A tab frame other than the three handled here, such as NormalInfo, falls through to
            // the Comment test below.
            if (frameAsTableItem != null)
            {
                if (frameAsTableItem == ArcLocationTable.DynamicGraph)
                {
                    return
                        new DynamicGraphLocationManager(_model.DynamicGraph).
                            TryGetData(locatingContext, getData);
                }

                if (frameAsTableItem == ArcLocationTable.Lamp)
                {
                    return
                        new LampForUnClosedGraphLocationManager(_model.Lamp).
                            TryGetData(locatingContext, getData);
                }

                if (frameAsTableItem == ArcLocationTable.DisplayInfo)
                {
                    return
                        new DisplaySettingLocationManager(_model.DisplaySetting).
                            TryGetData(locatingContext, getData);
                }
            }

            // The as-cast yields null for a tab frame, so only an identity frame can match Comment
            // here.
            if (frame as IdentityLocationFrame == ComponentBaseModel.LocationTable.Comment)
            {
                if (getData != null)
                {
                    getData(_model.Comment);
                }
                return true;
            }

            throw new NotRecognizedLocationFrameException(frameAsTableItem);
        }

        /// <summary>
        /// Implements ILocationChecker by delegating entirely to the base class's check.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
