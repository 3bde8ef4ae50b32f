/*
 * Resolves a location path inside a normal XY chart by reading the next identity frame from the
 * locating context and dispatching on it. Mode box and data point frames go to their own location
 * managers along with the rest of the path. The four control and cursor address frames resolve
 * only when their Use flag is on. If the path ends at such a frame, the address itself is passed
 * to getData; otherwise an AddressLocationManager continues into the address. A frame matching
 * none of these raises NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYData;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.ModeBox;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal
{
    public class XYChartNormaLocationManager : LocationManager
    {
        private readonly IXYChartNormalModel _model;

        public XYChartNormaLocationManager([NotNull]IXYChartNormalModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        #region Protected

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            var nextFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // The mode box and data point branches check no Use flag and always delegate.
            if (nextFrame == XYChartNormalLocationTable.ModeBoxInfo)
                return new ModeBoxLocationManager(_model.ModeBoxInfo).TryGetData(locatingContext, getData);
            if (nextFrame == XYChartNormalLocationTable.DataPoint)
                return new XyDataLocationManager(_model.DataPoint).TryGetData(locatingContext, getData);
            if (nextFrame == XYChartNormalLocationTable.CleanControlAddress)
            {
                // A disabled feature makes its address unreachable, so the lookup reports false
                // even though the address may still be stored.
                if(!_model.UseCleanControl) return false;

                // No frames left means the path names the address itself. Because getData is
                // optional, a caller can simply test whether the path resolves.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null) getData(_model.CleanControlAddress);

                    return true;
                }

                return new AddressLocationManager(_model.CleanControlAddress).TryGetData(locatingContext, getData);
            }
            if (nextFrame == XYChartNormalLocationTable.PauseControlAddress)
            {
                if (!_model.UsePauseControl) return false;

                if (!locatingContext.HasFrame)
                {
                    if (getData != null) getData(_model.PauseControlAddress);

                    return true;
                }

                return new AddressLocationManager(_model.PauseControlAddress).TryGetData(locatingContext, getData);
            }
            // The coordinate and visibility addresses share the single UseCursor flag.
            if (nextFrame == XYChartNormalLocationTable.CursorCoordinateAddress)
            {
                if (!_model.UseCursor) return false;

                if (!locatingContext.HasFrame)
                {
                    if (getData != null) getData(_model.CursorCoordinateAddress);

                    return true;
                }

                return new AddressLocationManager(_model.CursorCoordinateAddress).TryGetData(locatingContext, getData);
            }
            if (nextFrame == XYChartNormalLocationTable.CursorVisibilityAddress)
            {
                if (!_model.UseCursor) return false;

                if (!locatingContext.HasFrame)
                {
                    if (getData != null) getData(_model.CursorVisibilityAddress);

                    return true;
                }

                return new AddressLocationManager(_model.CursorVisibilityAddress).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(nextFrame);
        }

        #endregion
    }
}
