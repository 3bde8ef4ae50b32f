/*
 * Exposes the dynamic line colour address of an IDynamicLineProjection for address enumeration,
 * search and replacement. Each path checks UseDynamicLineColor first, so a projection with the
 * flag off reports no address. The address is wrapped in NewAddressToWriteableAddressAdapter
 * before it is returned or searched. Replacement resolves its target through
 * DynamicLineProjectionLocationManager, which reads the same location frame that search results
 * are tagged with.
 */
using System;
using System.Collections.Generic;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    /// <summary>
    /// 动态线投射地址提供器。
    /// </summary>
    public class DynamicLineProjectionAddressProvider : AddressProvider
    {
        private readonly IDynamicLineProjection _model;

        /// <summary>
        /// 初始化 <see cref="DynamicLineProjectionAddressProvider"/> 类的新实例。
        /// </summary>
        /// <param name="model">动态线投射。</param>
        public DynamicLineProjectionAddressProvider(IDynamicLineProjection model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// 获取地址。
        /// </summary>
        /// <returns>获取到的地址。</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Yields at most one address, and none when the dynamic colour is switched off.
            if (_model.UseDynamicLineColor)
            {
                yield return new NewAddressToWriteableAddressAdapter(_model.DynamicLineColorAddress);
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> results = new List<AddressSearchResult>();

            if (_model.UseDynamicLineColor)
            {
                // Each result is located at the parent location plus the DynamicLineColorAddress
                // frame, which is the frame DynamicLineProjectionLocationManager expects when
                // resolving a replacement.
                results.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.DynamicLineColorAddress), parentLocation.AppendNew(TrendChartLocationTable.DynamicLineColorAddress), filter));
            }

            return results;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context is handed to the location manager, which dequeues the frame
            // that FindAddressesCore appended and yields the address to replace.
            return options.Replace(new DynamicLineProjectionLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
