/*
 * Resolves a location path inside a normal pie chart part to data. GetDataCore takes the next
 * identity frame from the locating context. If that frame names the read address or the command
 * operation address and ends the path, the address object goes to the optional callback. If more
 * frames follow, they are passed on to an AddressLocationManager built over that address. Any
 * other frame throws NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    public class PieChartNormalLocationManager : LocationManager
    {
        private readonly IPieChartNormalModel _model;

        public PieChartNormalLocationManager([NotNull] IPieChartNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<Object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // The frame is dequeued before HasFrame is tested, so HasFrame below tells whether any
            // frame follows this one in the path.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // 地址
            if (locationFrame == PieChartLocationTable.Address)
            {
                // 这是可以跳转的
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.ReadAddress);
                    }
                    // Returns true even when getData is null, so a caller can test that the
                    // location resolves without reading any data.
                    return true;
                }
                // The frames still queued point inside the read address, so resolution continues
                // from there and that manager's result is returned unchanged.
                var locationManager = new AddressLocationManager(_model.ReadAddress);
                return locationManager.TryGetData<Object>(locatingContext, getData);
            }
                // 命令操作地址
            if(locationFrame==PieChartLocationTable.CommandOperationAddress)
            {
                // 这是可以跳转的
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.CommandOperationAddress);
                    }
                    return true;
                }
                var locationManager = new AddressLocationManager(_model.CommandOperationAddress);
                return locationManager.TryGetData<Object>(locatingContext, getData);
            }
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
