/*
 * Collects, searches and replaces the PLC addresses used by one trend chart channel model. Nothing
 * is reported unless the model has a non-empty DataSourceId. If it does, the hidden-register
 * address comes first when UseHiddenReg is set. Next come the addresses of each channel item in
 * the first data-source entry whose DataSourceId equals the model's DataSourceSeqId. Each item's
 * addresses are gathered by a TrendChartChannelItemAddressProvider. Search results carry locations
 * built from TrendChartLocationTable frames, and replacement resolves its target through
 * TrendChartChannelLocationManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel
{
    class TrendChartChannelAddressProvider : AddressProvider
    {
        private readonly ITrendChartChannelModel _model;

        public TrendChartChannelAddressProvider([NotNull] ITrendChartChannelModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Builds a flat list, so callers get all addresses at once; if no entry matches
        /// DataSourceSeqId, the list holds at most the hidden address.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();

            if (_model.DataSourceId != Guid.Empty)
            {
                if (_model.UseHiddenReg)
                {
                    result.Add(_model.ChannelHiddenAddress);
                }

                if (_model.DataSourceChannelInfoCollection.Any())
                {
                    // Only the first matching entry is used, so later entries with the same id are
                    // never visited.
                    var x = _model.DataSourceChannelInfoCollection.FirstOrDefault(p => p.DataSourceId == _model.DataSourceSeqId);
                    if (x == null)
                        return result;
                    foreach (var item in x.ChannelItemInfoCollection)
                    {
                        result.AddRange(new TrendChartChannelItemAddressProvider(item).GetAddresses());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This is an iterator, so no address is examined until the caller enumerates the result.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            if (_model.DataSourceId != Guid.Empty)
            {
                if (_model.UseHiddenReg)
                {
                    // The hidden address is reported under the ChannelHiddenAddress frame directly
                    // below the parent location.
                    foreach (var found in AddressUtils.FindAddress(_model.ChannelHiddenAddress, parentLocation.AppendNew(TrendChartLocationTable.ChannelHiddenAddress), filter))
                        yield return found;
                }

                if (_model.DataSourceChannelInfoCollection.Any())
                {
                    var x = _model.DataSourceChannelInfoCollection.FirstOrDefault(p => p.DataSourceId == _model.DataSourceSeqId);
                    if (x == null)
                        yield break;
                    // The snapshot gives each item its position for the location path.
                    // List.IndexOf returns the first match, so an item occurring twice gets the
                    // first index both times.
                    var list = x.ChannelItemInfoCollection.ToList();
                    var found = x.ChannelItemInfoCollection.SelectMany(item =>
                        new TrendChartChannelItemAddressProvider(item).FindAddresses(
                            parentLocation
                            .AppendNew(TrendChartLocationTable.ChannelSettingsInfo)
                            .AppendNew(TrendChartLocationTable.GetIndexLocationFrame(list.IndexOf(item))),
                            filter));
                    foreach (var result in found)
                        yield return result;
                }
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Resolves the writable address at the context's location, then lets the options
            // produce its replacement.
            return options.Replace(new TrendChartChannelLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
