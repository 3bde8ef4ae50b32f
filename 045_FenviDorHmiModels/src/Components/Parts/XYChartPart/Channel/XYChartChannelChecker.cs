/*
 * Runs rule checks on every address in an XY chart channel. It asks XYChartChannelAddressProvider
 * for the addresses together with their locations under the given parent, then passes each one to
 * AddressUtils.Check, so a reported problem points at the setting entry that holds the address.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel
{
    public class XYChartChannelChecker
    {
        private readonly IXYChartChannelModel _model;

        public XYChartChannelChecker([NotNull]IXYChartChannelModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        public void Check([NotNull]IRuleContext ruleContext, [NotNull]Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            // This location-aware overload returns results that carry both the address and where
            // it sits.
            foreach (var search in new XYChartChannelAddressProvider(_model).GetAddresses(parentLocation))
                AddressUtils.Check(search.Address, ruleContext, search.Location);
        }
    }
}
