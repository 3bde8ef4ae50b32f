/*
 * Resolves a location path inside a variable. It consumes one identity frame from the locating
 * context. When that frame names the variable slot and the model's VariableType is Variable, it
 * either hands the caller a writable adapter over the variable or passes the rest of the path to
 * an AddressLocationManager. Frames are dequeued, so each manager in a chain sees only the frames
 * left after its parents.
 */
using System;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.Variable
{
    public class VariableAddressLocationManager : LocationManager
    {
        private readonly IVariable _model;

        public VariableAddressLocationManager(IVariable model)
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

            // Dequeue removes this frame, so the nested AddressLocationManager below sees only the
            // frames that follow it.
            var identityTag = locatingContext.Dequeue<IdentityLocationFrame>();

            if (identityTag == VariableLocationTable.Variable)
            {
                if (_model.VariableType == VariableType.Variable)
                {
                    if (locatingContext.HasFrame == false)
                    {
                        if (getData != null)
                        {
                            getData(new NewAddressToWriteableAddressAdapter(_model.Variable));
                        }
                        return true;
                    }
                    else
                    {
                        // More frames remain, so the adapter is wrapped in an address manager,
                        // which resolves the rest of the path inside the address.
                        return
                            new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.Variable))
                                .TryGetData(locatingContext, getData);
                    }
                }
                // For any other VariableType the frame is recognized but holds no address, so the
                // result is false rather than an exception.
                return false;
            }

            throw new NotRecognizedLocationFrameException(identityTag);
        }
    }
}
