/*
 * Collects, searches and replaces the writable addresses of a trend chart model by handing each
 * settings section to its own address provider: normal info, sampling channel, history data query,
 * scale and display conditions. Each call builds fresh sub-providers over the model's current
 * section objects, so nothing is cached between calls. Searches append a separate location frame
 * for each section to the parent location. Replacement resolves an address back from such a
 * location through the trend chart location manager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart
{
    class TrendChartAddressProvider : IComponentAddressProvider
    {
        private readonly ITrendChartModel _model;

        public TrendChartAddressProvider([NotNull] ITrendChartModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// Concatenates the sub-providers' addresses in a fixed section order. The history data
        /// query provider is created with false as its second argument, both here and in
        /// FindAddress.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();

            addresses.AddRange(new TrendChartNormalAddressProvider(_model.TrendChartNormalInfo).GetAddresses());
            addresses.AddRange(new SamplingChannelAddressProvider(_model.SamplingChannel).GetAddresses());
            addresses.AddRange(new HistoryDataQueryAddressProvider(_model.HistoryDataQueryInfo, false).GetAddresses());
            addresses.AddRange(new TrendChartScaleAddressProvider(_model.TrendChartScaleInfo).GetAddresses());

            addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());

            return addresses;
        }

        public IEnumerable<AddressSearchResult> FindAddress([NotNull] AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            bool flag = false;
            var results = new List<AddressSearchResult>();

            if (UniqueId != null && UniqueId != Guid.Empty)
            {
                if (this._model.UniqueId != UniqueId)
                {
                    return results;
                }
                flag = true;
            }

            if (flag)
            {
                return results;
            }


            // Each section searches under its own frame appended to parentLocation, so results
            // from different sections carry distinct locations.
            results.AddRange(new TrendChartNormalAddressProvider(_model.TrendChartNormalInfo).FindAddresses(options, parentLocation.AppendNew(TrendChartLocationTable.NormalInfo)));
            results.AddRange(new SamplingChannelAddressProvider(_model.SamplingChannel).FindAddresses(options, parentLocation.AppendNew(TrendChartLocationTable.ChannelInfo)));
            results.AddRange(new HistoryDataQueryAddressProvider(_model.HistoryDataQueryInfo, false).FindAddresses(options, parentLocation.AppendNew(TrendChartLocationTable.SearchAndExportInfo)));
            results.AddRange(new TrendChartScaleAddressProvider(_model.TrendChartScaleInfo).FindAddresses(options, parentLocation.AppendNew(TrendChartLocationTable.ScaleInfo)));
            results.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(TrendChartLocationTable.DisplaySettingsInfo)));

            return results;
        }

        public IAddress ReplaceAddress([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
            // Resolves the address stored at the location in locatingContext; the replacement
            // options then produce the address that is returned.
            var address = new TrendChartLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(address);
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            // Example: a null or empty id, or an id equal to the model's, falls through and yields
            // every address, while any other id yields an empty list.
            if (UniqueId != null && UniqueId != Guid.Empty && this._model.UniqueId != UniqueId)
            {
                return new List<IWritableAddress>();
            }

            return GetAddresses();
        }
    }
}
