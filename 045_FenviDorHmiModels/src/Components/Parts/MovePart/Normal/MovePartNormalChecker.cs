/*
 * Runs the standard address rule on every address the part's normal settings use. It gets those
 * addresses with their locations from MovePartNormalAddressProvider, so an axis that is off or a
 * bound that is not Variables is never checked.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MovePart.Normal
{
    public class MovePartNormalChecker
    {
        private readonly IMovePartNormalModel _model;

        public MovePartNormalChecker([NotNull] IMovePartNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Each result pairs an address with its location under parentLocation. That location
            // is what AddressUtils.Check receives, so a reported problem points at the exact
            // field.
            var addressSearchResults = new MovePartNormalAddressProvider(_model).GetAddresses(parentLocation);
            foreach (var addressSearchResult in addressSearchResults)
            {
                Address.AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
            }
        }
    }
}
