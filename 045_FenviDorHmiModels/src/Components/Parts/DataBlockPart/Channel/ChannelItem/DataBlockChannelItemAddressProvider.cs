/*
 * Gathers the writable addresses of one data block channel item and locates them for search and
 * replace. GetAddresses returns a flat list in a fixed order: the start address when the item is
 * not auto-addressed, then the samples count, then whatever NumberAddressProvider yields for the
 * minimum and the maximum. FindAddressesCore tags each match with a location made of the parent
 * location plus one DataBlockChannelLocationTable frame. ReplaceAddressCore hands the locating
 * context to DataBlockChannelItemLocationManager to fetch the address to replace, so the frames
 * built here must be ones that manager can resolve.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem
{
    internal class DataBlockChannelItemAddressProvider : AddressProvider
    {
        private readonly IDataBlockChannelItemModel _model;

        public DataBlockChannelItemAddressProvider([NotNull]IDataBlockChannelItemModel model)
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

            // When IsAutoAddress is true the start address is left out. An auto-addressed item
            // therefore contributes only SamplesCount plus the minimum and maximum addresses.
            if (!_model.IsAutoAddress)
            {
                resultList.Add(_model.StartAddress);
            }

            resultList.Add(_model.SamplesCount);

            resultList.AddRange(new NumberAddressProvider(_model.Minimum).GetAddresses());
            resultList.AddRange(new NumberAddressProvider(_model.Maximum).GetAddresses());

            return resultList;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var resultList = new List<AddressSearchResult>();

            resultList.AddRange(AddressUtils.FindAddress(_model.SamplesCount, parentLocation.AppendNew(DataBlockChannelLocationTable.SamplesCount), filter));
            resultList.AddRange(AddressUtils.FindAddress(_model.StartAddress, parentLocation.AppendNew(DataBlockChannelLocationTable.StartAddress), filter));

            resultList.AddRange(new NumberAddressProvider(_model.Minimum).FindAddresses(parentLocation.AppendNew(DataBlockChannelLocationTable.Minimum), filter));
            resultList.AddRange(new NumberAddressProvider(_model.Maximum).FindAddresses(parentLocation.AppendNew(DataBlockChannelLocationTable.Maximum), filter));

            return resultList;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new DataBlockChannelItemLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
