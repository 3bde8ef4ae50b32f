/*
 * Exposes the addresses used by a recipe-transfer switch action to address enumeration, search and
 * replacement. The main address always comes first. The notify address follows only while
 * IsNotifyAddress is true, and this holds in GetAddresses and in search alike. Each IAddress from
 * the model is wrapped in NewAddressToWriteableAddressAdapter so it fits the writable-address
 * interface the base AddressProvider works with. Replacement does not walk the model itself: it
 * hands the locating context to RecipeTransferSwitchActionLocationManager and replaces whatever
 * writable address that manager resolves.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions
{
    public class RecipeTransferSwitchActionAddressProvider : AddressProvider
    {
        /// <summary>
        /// The model's Address, NotifyAddress and IsNotifyAddress are read anew on every call, so
        /// results always follow its current values rather than values captured at construction.
        /// </summary>
        private readonly IRecipeTransferSwitchActionData _model;

        public RecipeTransferSwitchActionAddressProvider([NotNull] IRecipeTransferSwitchActionData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            yield return new NewAddressToWriteableAddressAdapter(_model.Address);

            if (_model.IsNotifyAddress)
            {
                yield return new NewAddressToWriteableAddressAdapter(_model.NotifyAddress);
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            // Each search result is found under parentLocation plus the Address frame, so a hit
            // can be traced back to this field. The using block disposes the enumerator even if
            // the caller stops enumerating early.
            using (var addressEnumerator = new NewAddressToWriteableAddressAdapter(_model.Address)
                .FindAddress(parentLocation.AppendNew(SwitchSettingsLocationTable.Address), filter)
                .GetEnumerator())
            {
                while (addressEnumerator.MoveNext())
                {
                    yield return addressEnumerator.Current;
                }
            }

            // The notify address is searched only when enabled, under its own NotifyAddress frame.
            // Its hits come after all hits for the main address.
            if (_model.IsNotifyAddress)
            {
                using (var notifyAddressEnumerator = new NewAddressToWriteableAddressAdapter(_model.NotifyAddress)
                    .FindAddress(parentLocation.AppendNew(SwitchSettingsLocationTable.NotifyAddress), filter)
                    .GetEnumerator())
                {
                    while (notifyAddressEnumerator.MoveNext())
                    {
                        yield return notifyAddressEnumerator.Current;
                    }
                }
            }
        }

        /// <summary>
        /// The location manager resolves the locating context to the writable address it points at,
        /// and options.Replace receives that address.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            return options.Replace(new RecipeTransferSwitchActionLocationManager(_model)
                .GetData<IWritableAddress>(locatingContext));
        }
    }
}
