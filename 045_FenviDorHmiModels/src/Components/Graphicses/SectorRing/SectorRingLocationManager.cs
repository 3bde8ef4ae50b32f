/*
 * Resolves a location path inside a sector ring to the data it points at. GetDataCore takes one
 * frame off the locating context. A dynamic-graph, lamp or display-info tab frame hands the
 * remaining context to that part's location manager. The comment identity frame is answered from
 * this model itself, and any other frame raises NotRecognizedLocationFrameException. CanLocate
 * defers to the base class's IsLoactionValid.
 */
#region using

using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Hmi.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.SectorRing
{
    public class SectorRingLocationManager : LocationManager, ILocationChecker
    {
        private readonly ISectorRingModel _model;

        public SectorRingLocationManager([NotNull]ISectorRingModel model)
        {
            #region Contracts

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            #endregion

            _model = model;
        }

        public bool CanLocate(Hmi.Locating.LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            #region Contracts

            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            #endregion

            // Only the first frame is taken here. The child manager receives the same context and
            // reads the frames that follow.
            var locationFrame = locatingContext.Dequeue();
            var tabItemLocationFrame = locationFrame as TabItemLocationFrame;

            // The null check lets a frame that is not a tab frame skip the tab comparisons and
            // fall through to the comment case.
            if (tabItemLocationFrame != null)
            {
                if (tabItemLocationFrame == SectorRingLocationTable.DynamicGraph)
                {
                    return new DynamicGraphLocationManager(_model.DynamicGraph).TryGetData<object>(locatingContext, getData);
                }
                if (tabItemLocationFrame == SectorRingLocationTable.Lamp)
                {
                    return new LampForClosedLocationManager(_model.Lamp).TryGetData<object>(locatingContext, getData);
                }
                if (tabItemLocationFrame == SectorRingLocationTable.DisplayInfo)
                {
                    return new DisplaySettingLocationManager(_model.DisplaySetting).TryGetData<object>(locatingContext, getData);
                }
            }

            // An identity frame equal to the comment frame resolves on this model directly.
            // getData, when supplied, receives _model.Comment, and true is returned whether or not
            // getData was given.
            if((locationFrame as IdentityLocationFrame)==ComponentBaseModel.LocationTable.Comment){
                if(getData!=null){
                    getData(_model.Comment);
                }
                return true;
            }
            // A tab frame that matched none of the three parts reaches this point, and so does any
            // other frame type; for a frame that is not a tab frame, the exception receives null.
            throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
        }
    }
}
