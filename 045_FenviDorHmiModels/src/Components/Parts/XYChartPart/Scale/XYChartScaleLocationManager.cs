/*
 * Follows a location path into a chart scale model. The next frame picks the X or Y axis setting,
 * and the remaining path is handed to ScaleSettingLocationManager. An axis whose use flag is off
 * reports false without reading its setting.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting;
using FenviDor.Hmi.Models.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale
{
    public class XYChartScaleLocationManager : LocationManager
    {
        private readonly IXYChartScaleModel _model;

        public XYChartScaleLocationManager([NotNull] IXYChartScaleModel model)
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
            // The frame is dequeued before the flag test, so a false result still consumes it. Any
            // frame other than the two axis frames throws NotRecognizedLocationFrameException.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == XYChartScaleLocationTable.XAxisSetting)
            {
                // With UseXAxisScale true and XAxisSetting null, the ScaleSettingLocationManager
                // constructor throws ArgumentNullException.
                return _model.UseXAxisScale && new ScaleSettingLocationManager(_model.XAxisSetting).TryGetData<object>(locatingContext, getData);
            }
            if (frame == XYChartScaleLocationTable.YAxisSetting)
            {
                return _model.UseYAxisScale && new ScaleSettingLocationManager(_model.YAxisSetting).TryGetData<object>(locatingContext, getData);
            }
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
