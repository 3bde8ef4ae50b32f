/*
 * Resolves a locating path inside a disk curve component. The first frame picks one of the four
 * tabs, and the rest of the path goes to that section's own location manager, which resolves the
 * remaining frames.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.DiskCurvePart;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
    using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;

    public class DiskCurveLocationManager : LocationManager, ILocationChecker
    {
        private readonly IDiskCurveModel _model;

        public DiskCurveLocationManager([NotNull] IDiskCurveModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// Returns whatever the section manager's TryGetData returns, and passes getData to it
        /// unchanged.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue removes the tab frame from the context, so the section manager sees only the
            // frames below it. A frame that is not a TabItemLocationFrame becomes null and matches
            // none of the tests.
            var tabRootLocationFrame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (tabRootLocationFrame == DiskCurveLocationTable.NormalInfo)
            {
                return new DiskCurveNormalLocationManager(_model.NormalInfo).TryGetData<Object>(locatingContext, getData);
            }
            if (tabRootLocationFrame == DiskCurveLocationTable.TrendChartChannelInfo)
            {
                return new SamplingChannelLocationManager(_model.SamplingChannel).TryGetData<Object>(locatingContext, getData);
            }
            if (tabRootLocationFrame == DiskCurveLocationTable.HistoryDataQueryInfo)
            {
                return new HistoryDataQueryLocationManager(_model.HistoryDataQueryInfo, false).TryGetData<Object>(locatingContext, getData);
            }
            if (tabRootLocationFrame == DiskCurveLocationTable.DisplaySettings)
            {
                return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData<Object>(locatingContext, getData);
            }
            // An unknown or null frame ends in this exception rather than in a false result.
            throw new NotRecognizedLocationFrameException(tabRootLocationFrame);
        }

        /// <summary>
        /// Delegates to the base class's IsLoactionValid with the same context.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
