/*
 * Runs rule checks on the addresses that FormulaItemAddressProvider reports for a formula model,
 * passing each address and its location to AddressUtils.Check.
 */
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Formula;

namespace FenviDor.Hmi.Models.Formula
{
    public class FormulaItemChecker : IChecker
    {
        private readonly IFormulaModel _model;

        public FormulaItemChecker([NotNull] IFormulaModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // A new provider is built on each call, so the check follows the model's settings at
            // that moment.
            var provider = new FormulaItemAddressProvider(_model);
            foreach (var searchResult in provider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);
            }
        }
    }
}
