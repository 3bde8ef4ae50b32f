/*
 * Lists, searches and replaces the addresses of every timer in a timer list by running one
 * TimerItemAddressProvider per timer. A null timer collection counts as an empty list for listing
 * and searching. Search results are placed under the TimerList frame followed by an index frame
 * for the timer's position. Replacement goes through TimerListLocationManager, which reads a path
 * of the same shape.
 */
using System;
using Torvoto.Annotations;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models.Window;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart
{
    public class TimerListAddressProvider : AddressProvider
    {
        private readonly ITimerListModel _model;

        public TimerListAddressProvider([NotNull] ITimerListModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var addresses = new List<IWritableAddress>();
            // No timers means an empty result rather than an exception.
            if (_model.Timers == null)
            {
                return addresses;
            }

            foreach (var item in _model.Timers)
            {
                addresses.AddRange(new TimerItemAddressProvider(item).GetAddresses());
            }

            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var searchResults = new List<AddressSearchResult>();
            if (_model.Timers == null)
            {
                return searchResults;
            }

            // The timers are copied to a list so each timer's position can be found with IndexOf.
            var items = _model.Timers.ToList();

            var incidentLocation =
                parentLocation.AppendNew(WindowLocationTable.ProperitesTable.TimerLocation.TimerList);

            foreach (var item in items)
            {
                // For timers [a, b, c], b is searched under parentLocation, then the TimerList
                // frame, then index frame 1.
                searchResults.AddRange(new TimerItemAddressProvider(item).FindAddresses(
                    incidentLocation.AppendNew(WindowLocationTable.GetIndexLocationFrame(items.IndexOf(item))), filter));
            }

            return searchResults;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // The locating context is expected to start with the TimerList frame and an index
            // frame. TimerListLocationManager consumes these to reach the timer and then the
            // address.
            var packageAddress =
                new TimerListLocationManager(_model).GetData<IWritableAddress>(locatingContext);

            return options.Replace(packageAddress);
        }

    }
}
