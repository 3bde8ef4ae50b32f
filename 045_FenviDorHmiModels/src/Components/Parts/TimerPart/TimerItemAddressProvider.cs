/*
 * Lists, searches and replaces the addresses of one timer item by handing each of its two parts,
 * the timer function and the trigger-and-break settings, to that part's own address provider.
 * Listing returns the function addresses followed by the trigger-and-break addresses. Searching
 * gives each part a location one frame deeper than the item, using a frame from
 * TimerPartLocationTable, so a result sits under its section. Replacing does not use those
 * providers; it resolves the target address through TimerItemLocationManager and passes it to the
 * replace options.
 */
using Torvoto.Annotations;
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.Function;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models.Window;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart
{
    public class TimerItemAddressProvider : AddressProvider
    {
        /// <summary>
        /// New sub-providers are built from this item on every call, so changes to the item's parts
        /// show up in the next call.
        /// </summary>
        private readonly ITimerItemModel _model;

        public TimerItemAddressProvider([NotNull] ITimerItemModel model)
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
            addresses.AddRange(new TimerFunctionAddressProvider(_model.TimerFunctionInfo).GetAddresses());
            addresses.AddRange(new TriggerAndBreakAddressProvider(_model.TimerTriggerAndBreakInfo).GetAddresses());
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var searchResults = new List<AddressSearchResult>();

            // Function results are searched under parentLocation extended by the TimerFunctionInfo
            // frame, and trigger-and-break results under the TimerTriggerAndBreakInfo frame.
            // Function results come first in the returned list.
            searchResults.AddRange(
                new TimerFunctionAddressProvider(_model.TimerFunctionInfo).FindAddresses(
                parentLocation.AppendNew(TimerPartLocationTable.TimerFunctionInfo), filter));

            searchResults.AddRange(
                new TriggerAndBreakAddressProvider(_model.TimerTriggerAndBreakInfo).FindAddresses(
                parentLocation.AppendNew(TimerPartLocationTable.TimerTriggerAndBreakInfo), filter));

            return searchResults;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // locatingContext must describe a path that TimerItemLocationManager can follow to an
            // IWritableAddress. The address found there goes to options.Replace, and that call's
            // result is returned.
            var packageAddress =
                new TimerItemLocationManager(_model).GetData<IWritableAddress>(locatingContext);

            return options.Replace(packageAddress);
        }
    }
}
