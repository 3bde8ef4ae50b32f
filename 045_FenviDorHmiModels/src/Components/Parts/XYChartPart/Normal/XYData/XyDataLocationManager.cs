/*
 * Resolves a location path inside an XY data point. Only the DataLocationTable.Address frame is
 * accepted; after it, the manager either returns the Variable address or descends into it.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYData
{
    public class XyDataLocationManager : LocationManager
    {
        private readonly FenviDor.Hmi.Data.IDataModel _model;

        public XyDataLocationManager([NotNull]FenviDor.Hmi.Data.IDataModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        #region Protected

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            var nextFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (nextFrame == DataLocationTable.Address)
            {
                // A data point with any other value type has no address, so the path does not
                // resolve.
                if (_model.Type != NumberType.Variable) return false;

                // The path ends here, so the Variable address is passed to getData if one was
                // supplied and success is reported.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null) getData(_model.Variable);

                    return true;
                }

                return new AddressLocationManager(_model.Variable).TryGetData(locatingContext, getData);
            }
            
            // Any other frame raises NotRecognizedLocationFrameException.
            throw new NotRecognizedLocationFrameException(nextFrame);
        }

        #endregion
    }
}
