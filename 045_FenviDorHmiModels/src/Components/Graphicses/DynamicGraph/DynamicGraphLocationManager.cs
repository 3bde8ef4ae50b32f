/*
 * Resolves a location path inside a dynamic graph model, where the first frame must be
 * ControlAddress. A path ending there yields the control address itself, and a longer path is
 * passed on to AddressLocationManager. With UseDynamicGraph off, nothing is found.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;

using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph
{
    public class DynamicGraphLocationManager : LocationManager
    {
        private readonly IDynamicGraphModel _model;

        public DynamicGraphLocationManager([NotNull] IDynamicGraphModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == DynamicGraphLocationTable.ControlAddress)
            {
                if (_model.UseDynamicGraph)
                {
                    if (!locatingContext.HasFrame)
                    {
                        // The callback is optional; the call still reports success when getData is
                        // null.
                        if (getData != null) getData(_model.ControlAddress);
                        return true;
                    }
                    else
                    {
                        // Remaining frames point inside the control address, so resolution
                        // continues in AddressLocationManager with the same context.
                        return new AddressLocationManager(_model.ControlAddress).TryGetData(locatingContext, getData);
                    }
                }
                return false;
            }

            // Frames other than ControlAddress are rejected whether or not the dynamic graph is in
            // use.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
