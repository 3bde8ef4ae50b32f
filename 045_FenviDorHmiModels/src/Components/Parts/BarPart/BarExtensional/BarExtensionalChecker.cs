/*
 * Runs rule checks on the addresses an IBarExtensionalModel uses. It gets them, with their
 * locations under parentLocation, from a fresh BarExtensionalAddressProvider and calls Check on
 * each, so addresses of a disabled bound or marking-block feature are not checked.
 */
using FenviDor.Hmi.Rule;
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional
{
    public class BarExtensionalChecker : IChecker
    {
        private readonly Hmi.Components.Parts.BarPart.BarExtensional.IBarExtensionalModel _model;

        public BarExtensionalChecker([NotNull] Hmi.Components.Parts.BarPart.BarExtensional.IBarExtensionalModel model)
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

            // This overload comes from the AddressProvider base and yields search results that
            // pair each address with its location, so each Check call receives the location of its
            // own address rather than the part's.
            var result = new BarExtensionalAddressProvider(_model).GetAddresses(parentLocation);

            foreach (var addressSearchResult in result)
            {
                addressSearchResult.Address.Check(ruleContext, addressSearchResult.Location);
            }
        }
    }
}
