/*
 * Exposes the addresses of one sampling channel configure for enumeration, search and replacement.
 * Enumeration and search both delegate to SamplingChannelSettingAddressProvider over the
 * configure's ChannelSetting, and only when IsUse is true, so an unused configure contributes
 * nothing. Replacement goes through SamplingChannelConfigureLocationManager, which resolves the
 * locating context against the same model.
 */
using System;
using System.Collections.Generic;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    /// <summary>
    /// 采样通道配置地址提供器。
    /// </summary>
    public class SamplingChannelConfigureAddressProvider : AddressProvider
    {
        private readonly ISamplingChannelConfigure _model;

        /// <summary>
        /// 初始化 <see cref="SamplingChannelConfigureAddressProvider"/> 类的新实例。
        /// </summary>
        /// <param name="model">采样通道配置。</param>
        public SamplingChannelConfigureAddressProvider(ISamplingChannelConfigure model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// 获取地址。
        /// </summary>
        /// <returns>获取到的地址。</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var results = new List<IWritableAddress>();
            // An unused configure's settings are ignored, so an empty list comes back.
            if (_model.IsUse)
            {
                results.AddRange(new SamplingChannelSettingAddressProvider(_model.ChannelSetting).GetAddresses());
            }
            return results;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();
            if (_model.IsUse)
            {
                // The parent location is passed on unchanged, so setting addresses are located
                // directly under the configure's own location with no extra frame.
                results.AddRange(new SamplingChannelSettingAddressProvider(_model.ChannelSetting).FindAddresses(parentLocation, filter));
            }
            return results;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager resolves the context to the writable address that
            // options.Replace then substitutes.
            return options.Replace(new SamplingChannelConfigureLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
