/*
 * Resolves a locating context for a ratio conversion by dequeuing one frame. The max and min
 * frames pass the rest of the context to a VariableAddressLocationManager over that bound. The
 * combined max-min frame ends the lookup, and any other frame throws.
 */
using System;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Ratio
{
    /// <summary>
    /// 数值--倍乘和偏移方式--比例转换定位管理器
    /// </summary>
    public class RatioConversionLocationManager : LocationManager
    {
        private readonly IRatioConversion _model;

        public RatioConversionLocationManager(IRatioConversion model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore(LocatingContext locatingContext,
            Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // Dequeue consumes the frame, so a nested manager sees only the frames after it.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == NumericCharNumericSetLocationTable.RatioMaxValue)
            {
                return new VariableAddressLocationManager(_model.MaxValue).TryGetData(locatingContext, getData);
            }
            if (locationFrame == NumericCharNumericSetLocationTable.RatioMinValue)
            {
                return new VariableAddressLocationManager(_model.MinValue).TryGetData(locatingContext, getData);
            }
            if (locationFrame == NumericCharNumericSetLocationTable.RatioMaxMinValue)
            {
                // Returns success without calling getData, so a caller locating this frame is told
                // it was found but receives no data.
                return true;
            }
            // Unrecognized frames throw instead of returning false.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
