using System;
using Torvoto.Annotations;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.AddressLabel
{
    /// <summary>
    /// Runs the address rules over every address label's address, each at its own location.
    /// </summary>
    public class AddressLabelLibChecker : IChecker
    {
        private readonly IAddressLabelService _addressLabelService;

        public AddressLabelLibChecker([NotNull] IAddressLabelService addressLabelService)
        {
            _addressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            var addressProvider = new AddressLabelAddressProvider(_addressLabelService.Labels, _addressLabelService);
            foreach (var result in addressProvider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(result.Address, ruleContext, result.Location, false);
            }
        }
    }
}
