/*
 * Validates every address of a formula library against the rule context, reporting each one under
 * the location the address provider gives it.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Formula
{
    public class FormulaLibChecker : IChecker
    {
        private readonly IEnumerable<IFormulaModel> _formulas;

        public FormulaLibChecker([NotNull]IEnumerable<IFormulaModel> formulas)
        {
            _formulas = formulas ?? throw new ArgumentNullException("formulas");
        }

        /// <summary>
        /// A new FormulaLibAddressProvider is built on each call, so the check covers the current
        /// contents of the formula collection.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            var addressProvider = new FormulaLibAddressProvider(_formulas);
            foreach (var result in addressProvider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(result.Address, ruleContext, result.Location, false);
            }
        }
    }
}
