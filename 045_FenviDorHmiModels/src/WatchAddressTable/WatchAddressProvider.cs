/*
 * Provides address search and replace over a whole watch address table. GetAddresses lazily
 * projects each item's address. FindAddressesCore builds paths of the form parent, WatchTable,
 * index, AddressInfo by delegating each item to a WatchAddressItemAddressProvider.
 * ReplaceAddressCore walks such a path back through WatchAddressTableLocationManager and hands the
 * address it finds to the replace options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.WatchAddressTable.WatchAddressItem;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.WatchAddressTable
{
    public class WatchAddressProvider : AddressProvider
    {
        private readonly IWatchAddressTableModel _model;

        public WatchAddressProvider([NotNull] IWatchAddressTableModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            return _model.WatchAddressItems.Select(t => t.AddressInfo);
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var searchResult = new List<AddressSearchResult>();

            // The items are copied into one list, so every index written into a path comes from
            // the same fixed snapshot. WatchAddressTableLocationManager later indexes the item
            // sequence by that number.
            var l = _model.WatchAddressItems.ToList();
            var watchTable = parentLocation.AppendNew(WatchAddressLocationTable.WatchTable);

            foreach (var item in l)
            {
                // For the item at position 2, the path becomes parent, WatchTable, 2, AddressInfo.
                searchResult.AddRange(
                    new WatchAddressItemAddressProvider(item).FindAddresses(watchTable.AppendNew(WatchAddressLocationTable.GetIndexLocationFrame(l.IndexOf(item))), filter)
                    );

            }

            return searchResult;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new WatchAddressTableLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
