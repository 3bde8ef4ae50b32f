/*
 * Exposes a browse-mode model's register addresses to address listing, searching and replacing.
 * Each address is wrapped as a writable address. Only addresses whose Use flag is on take part in
 * listing, and only the page address takes part in searching. Replacement resolves its target
 * through a BrowserModeLocationManager built over the same model.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.BrowserMode
{
    public class BrowserModeAddressProvider : AddressProvider
    {
        private readonly IBrowseMode _model;

        public BrowserModeAddressProvider(IBrowseMode model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// An iterator, so the flags are read when the caller enumerates, not when this is called.
        /// The page address comes first, then the hidden address.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.UsePageReg)
            {
                yield return new NewAddressToWriteableAddressAdapter(_model.PageAddress);
            }
            if (_model.UseHiddenReg)
            {
                yield return new NewAddressToWriteableAddressAdapter(_model.HiddenAddress);
            }
        }

        /// <summary>
        /// Only the page address is searched here. Its results are located under the parent
        /// location extended with the BrowserMode frame.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation,
            [NotNull] Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> result = new List<AddressSearchResult>();
            if (_model.UsePageReg)
            {
                result.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.PageAddress),
                    parentLocation.AppendNew(BrowseModeLocationTable.PageAddress), filter));
            }

            return result;
        }

        protected override IAddress ReplaceAddressCore(FenviDor.Hmi.Locating.LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // A fresh location manager resolves the context's path to a writable address, and
            // options.Replace then acts on that address.
            return options.Replace(new BrowserModeLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
