/*
 * Collects and locates the addresses of every item in a data block channel by handing each item to
 * a fresh DataBlockChannelItemAddressProvider. Found addresses get locations of the form parent /
 * Collection / index / item frame. ReplaceAddressCore resolves such a location through
 * DataBlockChannelLocationManager, which dequeues frames in that same order. A null or empty item
 * collection gives an empty result from both the listing and the search method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel
{
    internal class DataBlockChannelAddressProvider : AddressProvider
    {
        private readonly IDataBlockChannelModel _model;

        public DataBlockChannelAddressProvider([NotNull]IDataBlockChannelModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var resultList = new List<IWritableAddress>();

            // Load leaves ChannelItemInfoCollection null when the DTO has no collection, so it is
            // checked for null before Any().
            if (_model.ChannelItemInfoCollection != null && _model.ChannelItemInfoCollection.Any())
            {
                foreach (var dataBlockChannelItemInfo in _model.ChannelItemInfoCollection)
                {
                    // Item addresses are appended in collection order, so the result is each
                    // item's list concatenated one after another.
                    resultList.AddRange(new DataBlockChannelItemAddressProvider(dataBlockChannelItemInfo).GetAddresses());
                }
            }

            return resultList;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var resultList = new List<AddressSearchResult>();

            if (_model.ChannelItemInfoCollection != null && _model.ChannelItemInfoCollection.Any())
            {
                // The collection is materialised once so that IndexOf can give each item's
                // position. For the first two items the locations end in index frames 0 and 1,
                // followed by the item's own field frame.
                var models = _model.ChannelItemInfoCollection.ToList();
                var currentLocation = parentLocation.AppendNew(DataBlockChannelLocationTable.Collection);
                foreach (var model in models)
                {
                    resultList.AddRange(new DataBlockChannelItemAddressProvider(model).FindAddresses(currentLocation.AppendNew(DataBlockChannelLocationTable.GetIndexLocationFrame(models.IndexOf(model))), filter));
                }
            }

            return resultList;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new DataBlockChannelLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
