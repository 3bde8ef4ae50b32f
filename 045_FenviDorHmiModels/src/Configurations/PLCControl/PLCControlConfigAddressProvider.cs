/*
 * Exposes the addresses held by a PLC control configuration for listing, searching and replacement
 * by handing each entry to its own PLCControlModelAddressProvider. Search results carry a location
 * built as parent, then the PLCControlInfos frame, then the entry's index. Replacement resolves an
 * address through PLCControlConfigLocationManager from that same kind of location, so both sides
 * must keep the same frame order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    ///<summary>
    ///PLCControl配置地址提供程序
    ///</summary>
    public class PLCControlConfigAddressProvider : AddressProvider
    {
        private readonly IPLCControlConfigModel _model;

        public PLCControlConfigAddressProvider([NotNull] IPLCControlConfigModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Collects the addresses of the entries in list order; unlike the search, it attaches no
        /// location to them.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            foreach (var pLCControlInfosItem in _model.PLCControlInfos)
            {
                addresses.AddRange(new PLCControlModelAddressProvider(pLCControlInfosItem).GetAddresses());
            }

            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var addressSearchResults = new List<AddressSearchResult>();

            // The list is materialised so that each entry can be reached by position. The counter
            // i becomes the IndexLocationFrame that the location manager later dequeues to find
            // the same entry again.
            var configInfos = _model.PLCControlInfos.ToList();
            for (int i = 0; i < configInfos.Count; i++)
            {
                addressSearchResults.AddRange(
                    new PLCControlModelAddressProvider(configInfos[i]).FindAddresses(
                        parentLocation.AppendNew(PLCControlConfigLocationTable.PLCControlInfos).AppendNew(PLCControlConfigLocationTable.GetIndexLocationFrame(i)), filter));
            }

            return addressSearchResults;
        }

        /// <summary>
        /// Looks up the address that the located path names and passes it to the options for
        /// replacement, with null as the second argument.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new PLCControlConfigLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
