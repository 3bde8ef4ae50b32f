/*
 * Checks the query properties by asking the address provider for each address together with its
 * location under the parent. It then runs the shared address check on each one, so errors are
 * reported at paths the location manager can resolve.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty
{
    public class UserRightQueryPropertyChecker
    {
        private readonly IUserRightQueryPropertyModel _model;

        public UserRightQueryPropertyChecker(
            [NotNull] IUserRightQueryPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public void Check(
            [NotNull] IRuleContext ruleContext,
            [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            var addressProvider = new UserRightQueryPropertyAddressProvider(_model);
            // This method does not test IsUsedQuery itself; which addresses are checked depends on
            // what the provider returns.
            foreach (var searchResult in addressProvider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);
            }
        }
    }
}
