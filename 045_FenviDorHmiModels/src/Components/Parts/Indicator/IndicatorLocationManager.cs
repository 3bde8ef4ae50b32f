/*
 * Resolves a location path inside an indicator. It returns false when the indicator is disabled or
 * its usage display type is FaultStepSelect. Otherwise it consumes one identity frame and, if that
 * frame is the Usage frame, hands the rest of the path to IndicatorUsageLocationManager. Any other
 * frame raises NotRecognizedLocationFrameException.
 */
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator
{
    public class IndicatorLocationManager : LocationManager
    {
        readonly IIndicator _model;

        public IndicatorLocationManager(IIndicator model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            this._model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");
            // Returns before dequeuing, so no frame is consumed from the context when nothing can
            // be located.
            if (!this._model.UseIndicator)
                return false;
            // Usage is read here only after UseIndicator has been confirmed true.
            if (this._model.Usage.DisplayType == IndicatorDisplayType.FaultStepSelect)
                return false;
            // Exactly one frame is consumed here; any remaining frames belong to the usage level.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == IndicatorUsageLocationTable.Usage)
                return new IndicatorUsageLocationManager(this._model.Usage).TryGetData(locatingContext, getData);
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
