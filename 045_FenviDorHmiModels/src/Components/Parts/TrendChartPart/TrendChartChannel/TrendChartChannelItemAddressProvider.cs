/*
 * Lists the writable addresses that a trend chart channel item depends on, for address checking,
 * search and replace. Nothing is returned unless the item is in use. The minimum and maximum data
 * contribute their addresses, and the line-color and statistics addresses are added only when
 * their options are on. GetAddresses returns the bare addresses in minimum-then-maximum order.
 * FindAddressesCore pairs each address with its location frame and visits maximum before minimum.
 * Replacement finds the target address through TrendChartChannelItemLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel
{
    public class TrendChartChannelItemAddressProvider : AddressProvider
    {
        /// <summary>
        /// Item whose addresses are reported; non-null after construction.
        /// </summary>
        private readonly ITrendChartChannelItemModel _model;

        public TrendChartChannelItemAddressProvider([NotNull] ITrendChartChannelItemModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var list = new List<IWritableAddress>();
            // An unused channel contributes no addresses at all, even when its option flags are
            // still set.
            if (_model.IsUse)
            {
                list.AddRange(new DataAddressProvider(_model.Minimun).GetAddresses());
                list.AddRange(new DataAddressProvider(_model.Maximun).GetAddresses());
                // The dynamic color address counts only for a line channel with dynamic color
                // enabled; both flags must be true.
                if (_model.IsLine && _model.UseDynamicLineColor)
                {
                    list.Add(_model.DynamicLineColorAddress);
                }
                if (_model.UseStatistics)
                {
                    list.Add(_model.MinValueAddress);
                    list.Add(_model.MaxValueAddress);
                }
            }
            return list;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var list = new List<AddressSearchResult>();
            // Mirrors GetAddresses, but each result carries a location under parentLocation, and
            // filter decides which addresses match.
            if (_model.IsUse)
            {
                // The frames used here are the same ones the location manager reads back, so a
                // search result can later be resolved for replacement.
                list.AddRange(new DataAddressProvider(_model.Maximun)
                    .FindAddresses(parentLocation.AppendNew(TrendChartLocationTable.ChannelMaxmum), filter));
                list.AddRange(new DataAddressProvider(_model.Minimun)
                    .FindAddresses(parentLocation.AppendNew(TrendChartLocationTable.ChannelMinmum), filter));
                if (_model.IsLine && _model.UseDynamicLineColor)
                {
                    list.AddRange(_model.DynamicLineColorAddress.FindAddress(parentLocation.AppendNew(TrendChartLocationTable.DynamicLineColorAddress), filter));
                }
                if (_model.UseStatistics)
                {
                    list.AddRange(_model.MinValueAddress.FindAddress(
                        parentLocation.AppendNew(TrendChartLocationTable.MinValueAddress), filter));
                    list.AddRange(_model.MaxValueAddress.FindAddress(
                        parentLocation.AppendNew(TrendChartLocationTable.MaxValueAddress), filter));
                }
            }
            return list;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager walks locatingContext to the target address, and
            // options.Replace produces the substituted address.
            return options.Replace(new TrendChartChannelItemLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
