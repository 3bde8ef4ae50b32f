/*
 * Exposes the addresses of a whole formula library by delegating each formula to a
 * FormulaItemAddressProvider and concatenating the results in the collection's order. Replacement
 * resolves the target address through FormulaLibLocationManager and then applies the options to
 * it.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Formula
{
    public class FormulaLibAddressProvider : AddressProvider
    {
        private readonly IEnumerable<IFormulaModel> _formulas;

        public FormulaLibAddressProvider([NotNull]IEnumerable<IFormulaModel> formulas)
        {
            _formulas = formulas ?? throw new ArgumentNullException("formulas");
        }

        /// <summary>
        /// Yields lazily, so the formula collection is enumerated again on each enumeration of the
        /// result, and a new per-formula provider is created for each formula.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            foreach (var formulaModel in _formulas)
            {
                foreach (var writableAddress in new FormulaItemAddressProvider(formulaModel).GetAddresses())
                {
                    yield return writableAddress;
                }
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            foreach (var r in _formulas)
            {
                foreach (var result in new FormulaItemAddressProvider(r).FindAddresses(parentLocation, filter))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// The context must start with a FormulaLocationFrame. The address found there is passed to
        /// options.Replace, whose return value is the replacement.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var targetAddress = new FormulaLibLocationManager(_formulas).GetData<IWritableAddress>(locatingContext);

            return options.Replace(targetAddress);
        }
    }
}
