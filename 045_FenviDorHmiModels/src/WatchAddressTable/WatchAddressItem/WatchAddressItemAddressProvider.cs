/*
 * Exposes the single address of one watch table item to the address search and replace logic
 * inherited from AddressProvider. GetAddresses yields only that address. FindAddressesCore looks
 * for it under the parent location extended by the AddressInfo frame. ReplaceAddressCore resolves
 * the address through a WatchAddressItemLocationManager and hands it to the replace options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.WatchAddressTable.WatchAddressItem
{
    public class WatchAddressItemAddressProvider : AddressProvider
    {
        private readonly IWatchAddressItemModel _model;

        public WatchAddressItemAddressProvider([NotNull] IWatchAddressItemModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            yield return _model.AddressInfo;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var searchResult = new List<AddressSearchResult>();
            // The AddressInfo frame appended here is the frame WatchAddressItemLocationManager
            // expects first, so a location found here can later be resolved back to this address.
            searchResult.AddRange(AddressUtils.FindAddress(_model.AddressInfo, parentLocation.AppendNew(WatchAddressLocationTable.AddressInfo), filter));

            return searchResult;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new WatchAddressItemLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
