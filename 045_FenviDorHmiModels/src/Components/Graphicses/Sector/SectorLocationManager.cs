/*
 * Resolves a location path inside a sector graphic. It takes the next frame off the locating
 * context and either hands the rest of the context to the location manager of the matching part,
 * or serves the component comment itself. The tab frames it matches are the ones
 * SectorAddressProvider and SectorChecker append, which keeps search and check results navigable.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Graphicses.Sector;


namespace FenviDor.Hmi.Models.Components.Graphicses.Sector
{
    public class SectorLocationManager : LocationManager,ILocationChecker
    {
        private readonly ISectorModel _model;

        public SectorLocationManager([NotNull]ISectorModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Answers through the base class validity check rather than through its own frame matching
        /// below.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
        {
            #region Contracts

            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            #endregion

            // Dequeue consumes the frame, so the part manager below receives the context already
            // advanced past this level.
            var locFrame = locatingContext.Dequeue();
            var tabItemLocationFrame = locFrame as TabItemLocationFrame;
            if (tabItemLocationFrame != null)
            {
                if (tabItemLocationFrame == SectorLocationTable.DynamicGraph)
                {
                    return new DynamicGraphLocationManager(_model.DynamicGraph).TryGetData<object>(locatingContext, getData);
                }
                if (tabItemLocationFrame == SectorLocationTable.Lamp)
                {
                    return new LampForClosedLocationManager(_model.Lamp).TryGetData<object>(locatingContext, getData);
                }
                if (tabItemLocationFrame == SectorLocationTable.DisplayInfo)
                {
                    return new DisplaySettingLocationManager(_model.DisplaySetting).TryGetData<object>(locatingContext, getData);
                }
            }

            // A comment frame ends the path here: the comment is passed to getData when one is
            // given, and true is returned either way.
            if (locFrame as IdentityLocationFrame == ComponentBaseModel.LocationTable.Comment)
            {
                if (getData != null)
                {
                    getData(_model.Comment);
                }
                return true;
            }


            throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
        }
    }
}
