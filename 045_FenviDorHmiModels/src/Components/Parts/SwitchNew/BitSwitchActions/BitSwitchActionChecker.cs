/*
 * Validates every address of a bit switch action, using the provider's search results as the list
 * of addresses to check.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions
{
    using System;

    using Torvoto.Annotations;

    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.SwitchNew;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;

    public class BitSwitchActionChecker : IChecker
    {
        public BitSwitchActionChecker([NotNull] IBitSwitchActionData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Each result pairs an address with its location under parentLocation.
            // AddressUtils.Check receives that location together with the rule context, so each
            // problem it records is tied to that exact location.
            foreach (var addressSearchResult in new BitSwitchActionAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location);
            }
        }

        #region Fields

        private readonly IBitSwitchActionData _model;

        #endregion
    }
}
