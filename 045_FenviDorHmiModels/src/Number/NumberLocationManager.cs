/*
 * Resolves a location path inside a number model. The first frame must be Variable, and any frames
 * after it are handed on to the address's own location manager.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Number;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Number
{
    public class NumberLocationManager : LocationManager
    {
        private readonly INumberModel _model;

        public NumberLocationManager([NotNull] INumberModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override Boolean GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
        {
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // Any frame other than Variable throws NotRecognizedLocationFrameException. A Variable
            // frame on a number whose type is not Variable returns false without reading further
            // frames.
            if (locationFrame == NumberLocationTable.Variable)
            {
                if (_model.Type == NumberType.Variable)
                {
                    if (locatingContext.HasFrame)
                    {
                        // Frames remain, so AddressLocationManager resolves the rest of the path
                        // inside the address.
                        return new AddressLocationManager(_model.Variable).TryGetData(locatingContext, getData);
                    }
                    else
                    {
                        // The path ends at the address itself. The address is passed to the
                        // callback if one was given, and the lookup counts as found either way.
                        if (getData != null) getData(_model.Variable);
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                throw new NotRecognizedLocationFrameException(locationFrame);
            }
        }
    }
}
