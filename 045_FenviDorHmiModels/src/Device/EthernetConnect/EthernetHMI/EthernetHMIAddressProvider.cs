/*
 * Gathers and locates the writable addresses of an Ethernet HMI model. It delegates to a
 * NumberAddressProvider for the port and an IPAddressInputAddressProvider for the IP input.
 * Searches tag each part's results with a frame from EthernetHMILocationTable, and replacement
 * hands the resulting location to EthernetHMILocationManager to reach the address again.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.IPAddressInput;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI
{
    public class EthernetHMIAddressProvider : AddressProvider
    {
        private readonly IEthernetHMIModel _model;

        public EthernetHMIAddressProvider([NotNull]IEthernetHMIModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Results come in a fixed order: port addresses first, then IP input addresses. The
            // child providers are rebuilt on each call, so they see the model's current parts.
            List<IWritableAddress> ret = new List<IWritableAddress>();
            ret.AddRange(new NumberAddressProvider(_model.IPPort).GetAddresses());
            ret.AddRange(new IPAddressInputAddressProvider(_model.IPAddressInputInfo).GetAddresses());

            return ret;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> ret = new List<AddressSearchResult>();
            // The appended frames must be the ones EthernetHMILocationManager checks for; any
            // other frame makes replacement throw NotRecognizedLocationFrameException.
            ret.AddRange(new NumberAddressProvider(_model.IPPort).FindAddresses(parentLocation.AppendNew(EthernetHMILocationTable.IPPort), filter));
            ret.AddRange(new IPAddressInputAddressProvider(_model.IPAddressInputInfo).FindAddresses(parentLocation.AppendNew(EthernetHMILocationTable.IPAddressInputInfo), filter));

            return ret;
        }

        protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new EthernetHMILocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
