/*
 * Follows a location path into one axis scale setting. GetDataCore takes the next frame from the
 * context and hands the rest of the path to a NumberLocationManager for the current minimum or
 * maximum number.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.Models.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting
{
    public class ScaleSettingLocationManager : LocationManager
    {
        private readonly IScaleSettingModel _model;

        public ScaleSettingLocationManager([NotNull] IScaleSettingModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // The frame is removed from the context before any mode test, so a false result still
            // leaves the context one frame shorter.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == ScaleSettingLocationTable.CurrentMinimum)
            {
                // Outside ValueSettingMode.Current the && stops before the number is reached and
                // the lookup reports false. This matches ScaleSettingAddressProvider, which lists
                // no addresses in that mode.
                return _model.ValueSettingMode == ValueSettingMode.Current && new NumberLocationManager(_model.CurrentMinimum).TryGetData<object>(locatingContext, getData);
            }
            if (frame == ScaleSettingLocationTable.CurrentMaximum)
            {
                return _model.ValueSettingMode == ValueSettingMode.Current && new NumberLocationManager(_model.CurrentMaximum).TryGetData<object>(locatingContext, getData);
            }
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
