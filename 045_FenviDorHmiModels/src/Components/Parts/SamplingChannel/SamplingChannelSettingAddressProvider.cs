/*
 * Collects and searches the writable addresses of one channel setting by combining the providers
 * of its parts. The minimum and maximum variables are always included, the line mark projection
 * only when IsLineMark is set, and the statistic addresses only when UseStatistics is set.
 * FindAddressesCore tags minimum and maximum with their own location frames, so that
 * SamplingChannelSettingLocationManager can route them back during replacement.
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
    public class SamplingChannelSettingAddressProvider : AddressProvider
    {
        private readonly ISamplingChannelSetting _model;

        public SamplingChannelSettingAddressProvider(ISamplingChannelSetting model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// Gathers the addresses into one list in a fixed order: minimum, maximum, then line mark
        /// and statistics when enabled.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();

            result.AddRange(new VariableAddressProvider(_model.MinValue).GetAddresses());
            result.AddRange(new VariableAddressProvider(_model.MaxValue).GetAddresses());
            if (_model.IsLineMark)
                result.AddRange(new DynamicLineProjectionAddressProvider(_model.LineMarkSetting).GetAddresses());

            if(_model.UseStatistics)
                result.AddRange(new SamplingChannelStatisticAddressProvider(_model.StatisticSetting).GetAddresses());

            return result;
        }

        /// <summary>
        /// Minimum and maximum results get ChannelMinmum or ChannelMaxmum appended to their
        /// location, while the line mark and statistic providers receive parentLocation unchanged;
        /// the statistic provider appends its own frames.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            result.AddRange(new VariableAddressProvider(_model.MinValue).FindAddresses(parentLocation.AppendNew(TrendChartLocationTable.ChannelMinmum), filter));
            result.AddRange(new VariableAddressProvider(_model.MaxValue).FindAddresses(parentLocation.AppendNew(TrendChartLocationTable.ChannelMaxmum), filter));
            if (_model.IsLineMark)
                result.AddRange(new DynamicLineProjectionAddressProvider(_model.LineMarkSetting).FindAddresses(parentLocation, filter));

            if(_model.UseStatistics)
                result.AddRange(new SamplingChannelStatisticAddressProvider(_model.StatisticSetting).FindAddresses(parentLocation, filter));

            return result;
        }

        /// <summary>
        /// Finds the current address through SamplingChannelSettingLocationManager, which consumes
        /// the context's frames, and returns whatever options.Replace makes of it.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new SamplingChannelSettingLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
