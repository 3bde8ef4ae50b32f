/*
 * Resolves a location on a canvas component's normal tab by dequeuing one identity frame and
 * mapping it to the pen address or the trigger address. When that frame is the last one, the
 * address itself goes to the getData callback. When more frames follow, they are passed to an
 * AddressLocationManager for that address.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers
{
    public class CanvasNormalInfoLocationManager : LocationManager
    {
        private readonly ICanvasComponentNormalModel _model;

        public CanvasNormalInfoLocationManager([NotNull] ICanvasComponentNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            IdentityLocationFrame identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // The trigger frame resolves only while trigger refresh is on; otherwise the lookup
            // reports false. This matches the address provider, which emits this frame only when
            // trigger refresh is on at search time.
            if (identityLocationFrame == CanvasComponentLocationTable.TriggerAddress)
            {
                if (_model.IsTriggerRefresh)
                {
                    if (!locatingContext.HasFrame)
                    {
                        // getData is optional. A null callback still yields true, so the lookup
                        // can serve as a plain existence check.
                        if (getData != null)
                        {
                            getData(_model.TriggerAddress);
                        }

                        return true;
                    }
                    else
                    {
                        return new AddressLocationManager(_model.TriggerAddress).TryGetData<object>(locatingContext, getData);
                    }
                }

                return false;
            }

            if (identityLocationFrame == CanvasComponentLocationTable.PenAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.Address);
                    }

                    return true;
                }
                else
                {
                    return new AddressLocationManager(_model.Address).TryGetData<object>(locatingContext, getData);
                }
            }

            // The address-length frame is accepted without passing any data to getData.
            if (identityLocationFrame == CanvasComponentLocationTable.AddressLength)
            {
                return true;
            }

            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }
}
