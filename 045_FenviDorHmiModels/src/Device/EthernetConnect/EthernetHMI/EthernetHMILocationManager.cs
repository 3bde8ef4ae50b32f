/*
 * Resolves a location inside an Ethernet HMI model. It takes the next frame from the locating
 * context, then passes the rest of the context to the location manager of the matching part,
 * either the IP address input or the port.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Models.IPAddressInput;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI
{
    public class EthernetHMILocationManager : LocationManager
    {
        private readonly IEthernetHMIModel _model;

        public EthernetHMILocationManager([NotNull]IEthernetHMIModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes this frame, so the child manager starts from the frame after it.
            var ret = locatingContext.Dequeue<IdentityLocationFrame>();

            if (ret == EthernetHMILocationTable.IPAddressInputInfo)
            {
                return new IPAddressInputLocationManager(_model.IPAddressInputInfo).TryGetData(locatingContext, getData);
            }

            if (ret == EthernetHMILocationTable.IPPort)
            {
                return new NumberLocationManager(_model.IPPort).TryGetData(locatingContext, getData);
            }

            // Any frame other than the two table frames is rejected here with an exception rather
            // than a false result.
            throw new NotRecognizedLocationFrameException(ret);
        }
    }
}
