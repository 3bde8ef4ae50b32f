/*
 * Runs the address rules over every address the normal-settings address provider reports under the
 * parent location. Each address is checked at the location paired with it in its search result.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart
{
    public class MediaPlayerNormalChecker : IChecker
    {
        private readonly IMediaPlayerNormalModel _model;

        public MediaPlayerNormalChecker([NotNull] IMediaPlayerNormalModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            foreach (var addressSearchResult in new MediaPlayerNormalAddressProvider(_model).GetAddresses(parentLocation))
            {
                // Using the result's own location makes a rule failure point at that specific
                // address instead of at the parent.
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, true);
            }
        }
    }
}
