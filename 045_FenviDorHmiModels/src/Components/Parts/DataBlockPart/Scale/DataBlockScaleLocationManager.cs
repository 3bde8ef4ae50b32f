/*
 * Resolves the Minimum or Maximum frame of a scale section to the number behind it and passes the
 * rest of the path to NumberLocationManager.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale
{
    public class DataBlockScaleLocationManager : LocationManager
    {
        private readonly IDataBlockScaleModel _model;

        public DataBlockScaleLocationManager(
            [NotNull] IDataBlockScaleModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Dequeue consumes the frame, so the number manager sees only what follows it.
            var  frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == DataBlockScaleLocationTable.Minimum)
            {
                // Short-circuits to false when the scale is not a Y-axis custom-set scale, so
                // NumberLocationManager is not called for limits that the address provider does
                // not list.
                return this._model.IsYAxisScale && this._model.MinMaxType == DataBlockScaleMinMaxType.CustomSet && new NumberLocationManager(_model.Minimum).TryGetData(locatingContext, getData);
            }
            if (frame == DataBlockScaleLocationTable.Maximum)
            {
                return this._model.IsYAxisScale && this._model.MinMaxType == DataBlockScaleMinMaxType.CustomSet && new NumberLocationManager(_model.Maximum).TryGetData(locatingContext, getData);
            }
            // Any frame other than the two table entries is raised as an exception rather than
            // returned as false.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
