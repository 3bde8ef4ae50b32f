/*
 * Exposes the address used by a numeric element's on-screen keyboard to address listing, search
 * and replace. Listing yields the bit-control address only in bit-control mode, search defers to
 * the keyboard-config provider under a KeyBoard location, and replace resolves its target through
 * the keyboard location manager.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet
{
    /// <summary>
    /// 数值元件键盘地址提供者
    /// </summary>
    public class NumericCharKeyBoardAddressProvider : AddressProvider
    {
        private readonly INumericCharKeyBoard _model;
        public NumericCharKeyBoardAddressProvider([NotNull] INumericCharKeyBoard model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Yields nothing unless the key mode is BitControl; in that mode it yields the one
        /// bit-control address, wrapped so it can be treated as writable.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.KeyBoradConfig.KeyMode == KeyMode.BitControl)
            {
                yield return new NewAddressToWriteableAddressAdapter(_model.KeyBoradConfig.BitControlAddress);
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> results = new List<AddressSearchResult>();

            // Appending the KeyBoard frame places every result from the config provider under this
            // keyboard's location.
            results.AddRange(new KeyBoardConfigAddressProvider(_model.KeyBoradConfig).FindAddresses(
                                  parentLocation.AppendNew(NumericCharKeyBoardLocationTable.KeyBoard), filter));
            
            return results;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context is first resolved into the current writable address, and
            // options.Replace then makes the replacement from it.
            return options.Replace(new NumericCharKeyBoardLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
