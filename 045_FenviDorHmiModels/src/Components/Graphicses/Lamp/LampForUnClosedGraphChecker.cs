/*
 * Runs rule checks over a lamp's control address. It asks LampForUnClosedAddressProvider for every
 * address under the given parent location together with its full location, then checks each one at
 * that location, so problems are reported at the right place. When UseAsLamp is off, the provider
 * yields nothing and no check runs.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.Lamp;
using FenviDor.Hmi.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Lamp
{
    /// <summary>
    /// 句柄检查器
    /// </summary>
    public class LampForUnClosedGraphChecker : Rule.IChecker
    {
        private readonly ILampForUnClosedGraphModel _model;

        public LampForUnClosedGraphChecker([NotNull] ILampForUnClosedGraphModel model)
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

            // Each search result pairs an address with the location under parentLocation where it
            // was found.
            var addressSearchResults = new LampForUnClosedAddressProvider(_model).GetAddresses(parentLocation);
            foreach (AddressSearchResult addressSearchResult in addressSearchResults)
            {
                addressSearchResult.Address.Check(ruleContext, addressSearchResult.Location, false);
            }
        }
    }
}
