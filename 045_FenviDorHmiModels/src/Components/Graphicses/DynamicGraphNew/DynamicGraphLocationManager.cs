/*
 * Resolves a location path inside the newer dynamic graph type, consuming the first frame before
 * anything else. With UseDynamicGraph off, the lookup then returns false for any frame; with it
 * on, only ControlAddress is accepted. A path ending at ControlAddress yields the wrapped address,
 * while a longer one continues in AddressLocationManager.
 */
using System;
using FenviDor.Hmi.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;

using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew
{
    public class DynamicGraphLocationManager : LocationManager
    {
        private readonly Hmi.Components.Graphicses.DynamicGraphNew.IDynamicGraph _model;

        public DynamicGraphLocationManager(Hmi.Components.Graphicses.DynamicGraphNew.IDynamicGraph model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException(nameof(locatingContext));

            var frame = locatingContext.Dequeue<IdentityLocationFrame>();            

            // This test comes after the dequeue, so the frame is consumed even on a false result,
            // and an unknown frame is not rejected while the graph is off.
            if (!_model.UseDynamicGraph)
                 return false;

            if (frame == DynamicGraphLocationTable.ControlAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    // getData receives the adapter, matching the IWritableAddress form used by
                    // DynamicGraphAddressProvider.
                    if (getData != null) getData(new NewAddressToWriteableAddressAdapter(_model.ControlAddress));
                    return true;
                }
                else
                {
                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.ControlAddress)).TryGetData(locatingContext, getData);
                }

            }

            // Reached only with the graph on and a frame other than ControlAddress.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
