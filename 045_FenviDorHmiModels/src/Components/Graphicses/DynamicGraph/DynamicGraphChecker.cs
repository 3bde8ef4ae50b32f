/*
 * Checks a dynamic graph model by running each of its exposed addresses through the rule context
 * at the location where it was found. The model must be non-null at construction, and both Check
 * arguments are required.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph
{
    public class DynamicGraphChecker
    {
        private readonly IDynamicGraphModel _model;
        public DynamicGraphChecker([NotNull]IDynamicGraphModel model)
        {            
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            var addressProvider = new DynamicGraphAddressProvider(_model);
            // With UseDynamicGraph false the provider exposes nothing, so no check runs.
            foreach (var result in addressProvider.GetAddresses(parentLocation))
            {
                result.Address.Check(ruleContext, result.Location);
            }
        }
    }
}
