/*
 * Resolves a location path inside a lamp model, and the first frame must be the ControlAddress
 * frame. If the path ends there, the control address itself is the result; otherwise the remaining
 * frames are handed to an AddressLocationManager for that address. Any other first frame throws
 * NotRecognizedLocationFrameException, and a lamp with UseAsLamp off resolves nothing.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Lamp;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Lamp
{
    public class LampForUnClosedGraphLocationManager : LocationManager
    {
        private readonly ILampForUnClosedGraphModel _model;

        public LampForUnClosedGraphLocationManager([NotNull]ILampForUnClosedGraphModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Consumes one frame, so the context passed on below holds only the frames after
            // ControlAddress.
            IdentityLocationFrame locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == LampLocationTable.ControlAddress)
            {
                if (_model.UseAsLamp)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.ControlAddress);
                        }
                        // For example, a path of just [ControlAddress] on an enabled lamp passes
                        // ControlAddress to getData and returns true; with a null getData only the
                        // true result reports the match.
                        return true;
                    }
                    return new FenviDor.Hmi.Models.Address.AddressLocationManager(_model.ControlAddress).TryGetData(locatingContext, getData);
                }
            }
            else
            {
                throw new NotRecognizedLocationFrameException(locationFrame);
            }
            // Reached when the frame matched but UseAsLamp is false.
            return false;
        }
    }
}
