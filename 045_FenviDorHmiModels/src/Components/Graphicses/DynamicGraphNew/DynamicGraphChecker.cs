/*
 * Checks the newer dynamic graph type by running each address that DynamicGraphAddressProvider
 * exposes through the rule context at its location; a null model or argument raises
 * ArgumentNullException.
 */
using System;
using FenviDor.Hmi.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew
{
    public class DynamicGraphChecker : IChecker
    {
        private readonly Hmi.Components.Graphicses.DynamicGraphNew.IDynamicGraph _model;
        public DynamicGraphChecker(Hmi.Components.Graphicses.DynamicGraphNew.IDynamicGraph model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException(nameof(ruleContext));
            if (parentLocation == null) throw new ArgumentNullException(nameof(parentLocation));

            var addressProvider = new DynamicGraphAddressProvider(_model);
            // Addresses arrive wrapped in the adapter, so Check runs on the adapter; with
            // UseDynamicGraph false nothing is checked.
            foreach (var result in addressProvider.GetAddresses(parentLocation))
            {
                result.Address.Check(ruleContext, result.Location);
            }
        }
    }
}
