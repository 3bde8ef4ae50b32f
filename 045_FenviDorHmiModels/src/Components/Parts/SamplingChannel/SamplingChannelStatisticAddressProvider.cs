/*
 * Exposes the two statistic addresses of a channel, minimum and maximum, as writable addresses for
 * listing, searching and replacing. Both are wrapped in NewAddressToWriteableAddressAdapter, and
 * search results are tagged with MinValueAddress or MaxValueAddress. Replacement resolves the
 * address again through SamplingChannelStatisticLocationManager from the frames in the context.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    public class SamplingChannelStatisticAddressProvider : AddressProvider
    {
        private readonly ISamplingChannelStatistic _model;

        public SamplingChannelStatisticAddressProvider(ISamplingChannelStatistic model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// An iterator: the adapters are created only when the sequence is enumerated, new ones on
        /// each enumeration, with the minimum first.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            yield return new NewAddressToWriteableAddressAdapter(_model.MinValue);
            yield return new NewAddressToWriteableAddressAdapter(_model.MaxValue);
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            // Each result's location is parentLocation plus the frame for its value; these are the
            // same frames SamplingChannelSettingLocationManager matches to route back into this
            // statistic setting.
            result.AddRange(new NewAddressToWriteableAddressAdapter(_model.MinValue).FindAddress(parentLocation.AppendNew(TrendChartLocationTable.MinValueAddress), filter));
            result.AddRange(new NewAddressToWriteableAddressAdapter(_model.MaxValue).FindAddress(parentLocation.AppendNew(TrendChartLocationTable.MaxValueAddress), filter));
            return result;
        }

        /// <summary>
        /// Returns whatever options.Replace gives for the address found at the context's location.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new SamplingChannelStatisticLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
