/*
 * Runs rule checks on each address an IBarGenericModel uses. It gets them, with their locations
 * under parentLocation, from a fresh BarGenericAddressProvider and calls Check on each with that
 * location.
 */
using FenviDor.Hmi.Rule;
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric
{
    public class BarGenericChecker
    {
        private readonly Hmi.Components.Parts.BarPart.BarGeneric.IBarGenericModel _model;

        public BarGenericChecker([NotNull] Hmi.Components.Parts.BarPart.BarGeneric.IBarGenericModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Both arguments are checked before the provider is built, so a null argument fails with
        /// ArgumentNullException and nothing is checked.
        /// </summary>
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

            var result = new BarGenericAddressProvider(_model).GetAddresses(parentLocation);

            foreach (var addressSearchResult in result)
            {
                addressSearchResult.Address.Check(ruleContext, addressSearchResult.Location);
            }
        }
    }
}
