/*
 * Validates every address in a watch address table. Check first rejects a null rule context or
 * parent location with ArgumentNullException. It then asks a WatchAddressProvider built over the
 * stored model for the addresses under that location, and passes each address and its location to
 * AddressUtils.Check along with the rule context.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.WatchAddressTable
{
    public class WatchAddressChecker
    {
        private readonly IWatchAddressTableModel _model;

        public WatchAddressChecker([NotNull] IWatchAddressTableModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public void Check(FenviDor.Hmi.Rule.IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // A new provider is built on each call, so the addresses come from the model's items
            // as they are at that moment.
            foreach (var info in new WatchAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(info.Address, ruleContext, info.Location, false);
            }
        }
    }
}
