/*
 * Runs address rule checks for an indicator. It enumerates each located address that
 * IndicatorAddressProvider yields under the parent location and passes the address and its
 * location to AddressUtils.Check.
 */
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator
{
    public class IndicatorChecker : IChecker
    {
        readonly IIndicator _model;

        public IndicatorChecker(IIndicator model)
        {
            if (model == null) throw new ArgumentNullException("model");
            this._model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are checked before any address is enumerated, so a null argument
            // never leads to a partial check.
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            // A disabled indicator yields no addresses, so nothing is checked for it.
            foreach (var searchResult in new IndicatorAddressProvider(_model).GetAddresses(parentLocation))
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);
        }
    }
}
