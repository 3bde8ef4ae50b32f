/*
 * Answers whether a location inside a trend chart scale is active under the model's current
 * settings. GetDataCore takes one identity frame from the locating context. For the custom minimum
 * or maximum it passes the rest of the context to a NumberLocationManager for that bound. For the
 * channel value it answers directly.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale
{
    public class TrendChartScaleLocationManager : LocationManager
    {
        readonly ITrendChartScaleModel _model;

        public TrendChartScaleLocationManager([NotNull]ITrendChartScaleModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// A bound frame resolves only when the Y scale is on and in Custom mode; because
        /// &amp;&amp; short-circuits, no NumberLocationManager is built otherwise.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            IdentityLocationFrame current = locatingContext.Dequeue<IdentityLocationFrame>();
            if (current == TrendChartLocationTable.CustomMinimum)
                return _model.IsScaleY && (_model.YScaleValueType == TrendChartYScaleValueType.Custom && new NumberLocationManager(_model.Minimum).TryGetData(locatingContext, getData));

            if (current == TrendChartLocationTable.CustomMaximum)
                return _model.IsScaleY && (_model.YScaleValueType == TrendChartYScaleValueType.Custom && new NumberLocationManager(_model.Maximum).TryGetData(locatingContext, getData));

            if (current == TrendChartLocationTable.ChannelValue)
            {
                if (_model.IsScaleY && _model.YScaleValueType == TrendChartYScaleValueType.Channel)
                    return true;
                return false;
            }
            // Any frame other than the three handled above is an error for this manager.
            throw new NotRecognizedLocationFrameException(current);
        }
    }
}
