/*
 * Runs AddressUtils.Check on each address the provider yields for the counter configuration,
 * passing the rule context and the location the provider assigned to that address.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;

    using Address;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.Locating;
    using Rule;

    public class AlertAndEventCounterSetChecker : IChecker
    {
        private readonly IAlertAndEventCounterSetModel _model;

        public AlertAndEventCounterSetChecker([NotNull] IAlertAndEventCounterSetModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public void Check(Hmi.Rule.IRuleContext ruleContext, Location parentLocation)
        {
            // Each result carries both the address and its location, so any rule finding can be
            // tied to the exact path inside the configuration.
            foreach (var searchResult in new AlertAndEventCounterSetAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location);
            }
        }
    }
}
