/*
 * Resolves a locating path inside a sliding component. It takes the next frame off the context,
 * picks the model part that frame names, and lets that part's own location manager handle the rest
 * of the context. SlidingLocationTable holds the six frame objects used as keys.
 * SlidingAddressProvider appends the same frames when it builds search results, so a location
 * produced there can be followed back here.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart
{
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.SlidingPart;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;
    using System;

    public class SlidingLocationManager : LocationManager, ILocationChecker
    {
        private readonly ISlidingModel _model;
        public SlidingLocationManager([NotNull]ISlidingModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this._model = model;
        }

        #region 重载方法
        /// <summary>
        /// Each call removes exactly one frame before delegating, so the sub-manager sees the
        /// context starting at the frame after this part's tab frame.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // A frame of another type becomes null through the cast and, matching no table entry,
            // ends at the exception below.
            var locationFrame = locatingContext.Dequeue() as TabItemLocationFrame;

            if (locationFrame == SlidingLocationTable.SlidingGenera)
            {
                return new SlidingGeneraLocationManager(_model.SlidingGenera).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SlidingLocationTable.BackgroundGraph)
            {
                // BackgroundGraph and SliderGraph share GraphPropertyLocationManager; only the
                // model part handed to it differs.
                return new GraphPropertyLocationManager(_model.BackgroundGraph).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SlidingLocationTable.SliderGraph)
            {
                return new GraphPropertyLocationManager(_model.SliderGraph).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SlidingLocationTable.DynamicGraphInfo)
            {
                return new DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SlidingLocationTable.ControlSettings)
            {
                return new ControlSettingsPropertyLocationManager(_model.ControlSettings).TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SlidingLocationTable.DisplaySettings)
            {
                return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
            }
            // Reached only when no table frame matched. The unmatched frame, possibly null, is
            // reported by throwing rather than by returning false.
            throw new NotRecognizedLocationFrameException(locationFrame);

        }


        #endregion

        #region ILocationChecker 成员

        /// <summary>
        /// Delegates to the base class check IsLoactionValid and adds no sliding-specific rules.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        #endregion
    }

    /// <summary>
    /// GetDataCore compares dequeued frames with these static instances, and SlidingAddressProvider
    /// appends the same instances, so both sides use one set of keys.
    /// </summary>
    public class SlidingLocationTable {
        public static TabItemLocationFrame SlidingGenera = new TabItemLocationFrame("SlidingGenera");

        public static TabItemLocationFrame BackgroundGraph = new TabItemLocationFrame("BackgroundGraph");

        public static TabItemLocationFrame SliderGraph = new TabItemLocationFrame("SliderGraph");

        public static TabItemLocationFrame DynamicGraphInfo = new TabItemLocationFrame("DynamicGraphInfo");

        public static TabItemLocationFrame ControlSettings = new TabItemLocationFrame("ControlSettings");

        public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");

    }
}
