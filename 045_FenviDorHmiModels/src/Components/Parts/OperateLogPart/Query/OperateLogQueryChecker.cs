/*
 * Checks each writable address of the operate-log query settings against the rule context and
 * reports it at its own location.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query
{
    public class OperateLogQueryChecker
    {
        private readonly IOperateLogQueryModel _model;

        public OperateLogQueryChecker([NotNull] IOperateLogQueryModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Uses the inherited GetAddresses overload that takes a location, which yields results
            // pairing each address with a location below parentLocation. Each address is checked
            // at that location, so OperateLogQueryAddressProvider decides which addresses are
            // checked.
            var queryAddressProvider = new OperateLogQueryAddressProvider(_model);
            foreach (var searchResult in queryAddressProvider.GetAddresses(parentLocation))
            {
                searchResult.Address.Check(ruleContext, searchResult.Location);
            }
        }
    }
}
