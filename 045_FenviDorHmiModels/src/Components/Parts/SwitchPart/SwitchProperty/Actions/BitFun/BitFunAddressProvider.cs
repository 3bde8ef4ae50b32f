/*
 * Exposes the single address of a bit-function switch action for listing, search and replacement,
 * with replacement resolved through SwitchBitFunManager.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun
{
    class BitFunAddressProvider:AddressProvider
    {
        private readonly ISwitchBitFuncModel _model;

        public BitFunAddressProvider([NotNull]ISwitchBitFuncModel model)
        {
            if(model==null)throw new System.ArgumentNullException(nameof(model));
            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Always yields exactly one item, the model's Address as it stands, with no null
            // check.
            yield return _model.Address;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, System.Func<IAddress, bool> filter)
        {
            // Search results sit under the Address frame, which is the frame SwitchBitFunManager
            // accepts when ReplaceAddressCore resolves them.
            return AddressUtils.FindAddress(_model.Address, parentLocation.AppendNew(SwitchBitFunLocationTable.Address), filter);
		}

		protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The manager reads the locating context's frames to find the address, and
            // options.Replace receives that address.
            return options.Replace(new SwitchBitFunManager(_model).GetData<IWritableAddress>(locatingContext),null);
        }


    }
}
