/*
 * Supplies, searches and replaces the writable addresses used by a trend chart's Y scale.
 * Addresses exist only when Y scaling is enabled with a custom value type. In that case the
 * minimum and maximum numbers are each handed to a NumberAddressProvider, minimum first, and
 * replacement resolves the target address through TrendChartScaleLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.SearchAndReplace.Address;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale
{
    /// <summary>
    /// 趋势图刻度地址提供者
    /// </summary>
    public class TrendChartScaleAddressProvider : AddressProvider
    {
        /// <summary>
        /// The scale model is read on every call, so changes to it show up in later results.
        /// </summary>
        private readonly ITrendChartScaleModel _model;

        /// <summary>
        /// 趋势图刻度地址提供者
        /// </summary>
        /// <param name="model"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public TrendChartScaleAddressProvider([NotNull] ITrendChartScaleModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        /// <summary>
        /// 获取地址
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // When Y scaling is off or the value type is not custom, the sequence is empty.
            if (_model.IsScaleY && _model.YScaleValueType == TrendChartYScaleValueType.Custom)
            {
                foreach (IWritableAddress address in new NumberAddressProvider(_model.Minimum).GetAddresses())
                {
                    yield return address;
                }
                foreach (IWritableAddress address in new NumberAddressProvider(_model.Maximum).GetAddresses())
                {
                    yield return address;
                }
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(FenviDor.Locating.Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> result = new List<AddressSearchResult>();
            // Each bound is searched under its own location key, so a result shows whether the
            // match came from the custom minimum or the custom maximum.
            if (_model.IsScaleY && _model.YScaleValueType == TrendChartYScaleValueType.Custom)
            {
                result.AddRange(new NumberAddressProvider(_model.Minimum).FindAddresses(parentLocation
                    .AppendNew(TrendChartLocationTable.CustomMinimum), filter));
                result.AddRange(new NumberAddressProvider(_model.Maximum).FindAddresses(parentLocation
                    .AppendNew(TrendChartLocationTable.CustomMaximum), filter));
            }
            return result;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location context is resolved to the address at that position through the
            // location manager, and options.Replace produces the result.
            return options.Replace(new TrendChartScaleLocationManager(_model)
                .GetData<IWritableAddress>(locatingContext));
        }
    }
}
