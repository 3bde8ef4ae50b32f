/*
 * Exposes the one address that a bit indicator owns to the address search-and-replace service, but
 * only while the indicator does not share the switch's address. GetAddresses and FindAddressesCore
 * both wrap the model's address in a NewAddressToWriteableAddressAdapter. ReplaceAddressCore finds
 * its target through IndicatorBitLocationManager and then passes it to the replace options.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit
{
    /// <summary>
    /// 位指示构件地址替换服务
    /// </summary>
    public class IndicatorBitAddressProvider : AddressProvider
    {
        private readonly IIndicatorBit _model;

        public IndicatorBitAddressProvider(IIndicatorBit model)
        {
            // The model is required, because every member reads from it.
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// 获得当前构件地址
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // When the indicator reuses the switch address, this yields nothing and the sequence
            // is empty.
            if (!_model.IsSameAsSwitchAddress)
            {
                yield return new NewAddressToWriteableAddressAdapter(_model.Address);
            }
        }

        /// <summary>
        /// 检索当前构件中地址
        /// </summary>
        /// <param name="parentLocation">构件模型于界面中层级信息</param>
        /// <param name="filter"></param>
        /// <returns></returns>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(FenviDor.Locating.Location parentLocation, Func<IAddress, bool> filter)
        {
            var ret = new List<AddressSearchResult>();
            if (!_model.IsSameAsSwitchAddress)
            {
                // Results are placed under the parent location extended by the Address frame,
                // which is the same frame that IndicatorBitLocationManager accepts in
                // ReplaceAddressCore.
                ret.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.Address), parentLocation.AppendNew(IndicatorBitLocationTable.Address), filter));
            }

            return ret;
        }

        /// <summary>
        /// 替换地址
        /// </summary>
        /// <returns>替换后的地址</returns>
        protected override IAddress ReplaceAddressCore(FenviDor.Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var manager = new IndicatorBitLocationManager(_model);
            // The locating context is followed from its Address frame down to the writable address
            // to replace, and that address is passed to Replace with null as the second argument.
            var address = manager.GetData<IWritableAddress>(locatingContext);
            return options.Replace(address, null);
        }
    }
}
