/*
 * Runs address rule checks over every macro in a collection. A MacroLibAddressProvider lists all
 * their addresses under the given parent location, and each address is then checked against the
 * rule context at its own location.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Macro
{
    public class MacroLibAddressChecker
    {
        private readonly IEnumerable<IMacroModel> _info;

        public MacroLibAddressChecker(IEnumerable<IMacroModel> info)
        {
            _info = info;
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // A new provider is built on each call, so it sees the macro collection as it is at
            // that moment.
            var addressProvider = new MacroLibAddressProvider(_info);
            foreach (var searchResult in addressProvider.GetAddresses(parentLocation))
            {
                Address.AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location,
                    false);
            }
        }
    }
}
