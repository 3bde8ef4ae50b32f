/*
 * Runs the address rules for every address of a data block channel. It lists the channel's
 * addresses together with their locations through DataBlockChannelAddressProvider and passes each
 * one to AddressUtils.Check with the rule context, so a reported problem can point at the item and
 * field it came from.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel
{
    public class DataBlockChannelChecker : IChecker
    {
        private readonly IDataBlockChannelModel _model;

        public DataBlockChannelChecker([NotNull]IDataBlockChannelModel model)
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

            // ToList takes the full set of addresses before any check runs.
            var addresses = new DataBlockChannelAddressProvider(_model).GetAddresses(parentLocation).ToList();
            foreach (var addressSearchResult in addresses)
            {
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
            }
        }
    }
}
