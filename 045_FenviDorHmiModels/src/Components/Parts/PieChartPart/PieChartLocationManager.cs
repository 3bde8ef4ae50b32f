/*
 * Routes a location within a pie chart to the manager for the tab it names. The first frame is
 * taken off the locating context and compared with the PieChartLocationTable tab entries. The
 * matching tab's part of the model gets a new location manager, which reads the remaining frames
 * and whose result is returned. A frame that matches no tab raises
 * NotRecognizedLocationFrameException. CanLocate answers through the base class validity check.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    public class PieChartLocationManager : LocationManager, ILocationChecker
    {
        private readonly IPieChartModel _model;

        public PieChartLocationManager([NotNull] IPieChartModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // The untyped Dequeue is used because the frame is cast below. A frame that is not a
            // TabItemLocationFrame becomes null after the cast, and the exception reports the
            // original frame, not the null.
            var frame = locatingContext.Dequeue();

            var tabItemFrame = frame as TabItemLocationFrame;
            if (tabItemFrame == PieChartLocationTable.NormalSettings)
            {
                // Sub-managers are created on each call and share this context, already past the
                // tab frame, so they read only the frames below the tab.
                return new PieChartNormalLocationManager(_model.NormalSettings).TryGetData(locatingContext, getData);
            }
            if (tabItemFrame == PieChartLocationTable.BackgroundAndBorder)
            {
                return new PieChartBackgroundAndBorderLocationManager(_model.BackgroundAndBorder).TryGetData(locatingContext, getData);
            }
            if (tabItemFrame == PieChartLocationTable.GraphProperty)
            {
                return new PieChartGraphPropertyLocationManager(_model.GraphProperty).TryGetData(locatingContext, getData);
            }
            if (tabItemFrame == PieChartLocationTable.DynamicGraph)
            {
                return new DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
            }
            if (tabItemFrame == PieChartLocationTable.DisplaySettings)
            {
                return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(frame);
        }

        public bool CanLocate([NotNull] LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
