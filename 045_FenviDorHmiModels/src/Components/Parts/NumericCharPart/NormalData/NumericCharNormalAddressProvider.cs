/*
 * Lists, searches and replaces the addresses of a numeric/char part in normal mode. The read
 * address always comes first. The write address is added only when the model says the read and
 * write addresses differ, so a shared address is never handled twice. Each address is wrapped in a
 * NewAddressToWriteableAddressAdapter. Search results are placed under a ReadAddress or
 * WriteAddress frame appended to the parent location. Replace resolves the locating context
 * through NumericCharNormalLocationManager.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData
{
    /// <summary>
    /// 数值--正常方式--地址提供器
    /// </summary>
    public class NumericCharNormalAddressProvider : AddressProvider
    {
        /// <summary>
        /// Model that supplies both addresses and the flag saying whether they differ; it is never
        /// null after construction.
        /// </summary>
        private readonly INumericCharNormal _model;
        public NumericCharNormalAddressProvider(INumericCharNormal model)
        {
             _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// 获取该部件的地址
        /// </summary>
        /// <returns>返回该部件的地址</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
             // Yields lazily, so the model is read only when the caller enumerates; the write
             // address is checked and produced only after the read address.
             yield return new NewAddressToWriteableAddressAdapter(_model.ReadAddress);
            if (_model.IsReadAndWriteAddressDifferent)
            {
                yield return new NewAddressToWriteableAddressAdapter(_model.WriteAddress);
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var addressSearchResults = new List<AddressSearchResult>();
            var newAddressToWriteable = new NewAddressToWriteableAddressAdapter(_model.ReadAddress);
            // The cast yields null when ReadAddress is not an AddressData, and
            // IgnoreAddressLengthCheck then keeps the adapter's default.
            var addressData = (_model.ReadAddress as AddressData);
            // A non-empty CharInputAddressLength on the read address sets IgnoreAddressLengthCheck
            // on its adapter before the search runs.
            if (addressData != null && !string.IsNullOrEmpty(addressData.CharInputAddressLength))
                newAddressToWriteable.IgnoreAddressLengthCheck = true;
            // Each result is located as parent plus the ReadAddress frame, which is what lets a
            // later replace find its way back to this address.
            addressSearchResults.AddRange(AddressUtils.FindAddress(newAddressToWriteable, parentLocation.AppendNew(NumericCharNormalLocationTable.ReadAddress), filter));
            if (_model.IsReadAndWriteAddressDifferent)
            {
                // The write branch repeats the read branch with the WriteAddress frame and its own
                // length-check flag.
                var writeAddressAdapter = new NewAddressToWriteableAddressAdapter(_model.WriteAddress);
                var writeAddressData = (_model.WriteAddress as AddressData);
                if(writeAddressData!=null && !string.IsNullOrEmpty(writeAddressData.CharInputAddressLength))
                   writeAddressAdapter.IgnoreAddressLengthCheck = true;
                addressSearchResults.AddRange(AddressUtils.FindAddress(writeAddressAdapter, parentLocation.AppendNew(
                    NumericCharNormalLocationTable.WriteAddress), filter));
            }
            // Unlike GetAddresses, the results are gathered into a list eagerly before returning.
            return addressSearchResults;
        }

        /// <summary>
        /// 替换该部件指定的地址到另一个地址
        /// </summary>
        /// <param name="locatingContext">替换上下文</param>
        /// <param name="options"></param>
        /// <returns>返回被替换的地址，</returns>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager turns the locating context into the writable address it points
            // at, and options.Replace acts on that address.
            return options.Replace(new NumericCharNormalLocationManager(_model)
                .GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
