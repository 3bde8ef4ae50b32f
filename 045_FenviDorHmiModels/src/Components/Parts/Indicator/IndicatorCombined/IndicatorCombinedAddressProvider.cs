/*
 * Collects every writable address of a combined indicator in a fixed order. Its own address comes
 * first, unless it shares the switch's, then its invalid-input addresses, then those of each
 * combined status in sequence. FindAddressesCore repeats that walk but tags each result with a
 * location path under the parent: Address, InvalidAddress, or Statuses followed by an index frame.
 * ReplaceAddressCore later resolves such a path through IndicatorCombinedLocationManager to get
 * the address back and hand it to the replace options.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined {
    public class IndicatorCombinedAddressProvider : AddressProvider {
        private readonly IIndicatorCombined _model;
        
        public IndicatorCombinedAddressProvider(IIndicatorCombined model){
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// This is a lazy iterator, so the model is read only when the result is enumerated.
        /// Changes to IsSameAsSwitchAddress or Statuses made before then are reflected in what it
        /// yields.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses() {
            if (!_model.IsSameAsSwitchAddress) {
                yield return new NewAddressToWriteableAddressAdapter(_model.Address);
            }
            foreach (var address in new InvalidInputAddressProvider(_model.InvalidInput).GetAddresses()) {
                yield return address;
            }
            foreach (var status in _model.Statuses) {
                foreach (var address in new CombinedStatusAddressProvider(status).GetAddresses()) {
                    yield return address;
                }
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter) {
            var collection = new List<AddressSearchResult>();

            if (!_model.IsSameAsSwitchAddress) {
                // The own address is skipped on the same condition as in GetAddresses, so finding
                // and listing cover the same addresses.
                collection.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.Address), parentLocation.AppendNew(IndicatorCombinedLocationTable.Address), filter));
            }

            collection.AddRange(new InvalidInputAddressProvider(_model.InvalidInput).FindAddresses(parentLocation.AppendNew(IndicatorCombinedLocationTable.InvalidAddress), filter));

            // The statuses are listed once so that each one's index is its position in this list.
            // With three statuses, the paths end in Statuses followed by index frames 0, 1 and 2.
            var statuses = _model.Statuses.ToList();
            foreach (var status in statuses) {
                var statusLocation = parentLocation.AppendNew(IndicatorCombinedLocationTable.Statuses).AppendNew(IndicatorCombinedLocationTable.GetIndexLocationFrame(statuses.IndexOf(status)));
                collection.AddRange(new CombinedStatusAddressProvider(status).FindAddresses(statusLocation, filter));
            }
            return collection;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options) {
            var address = new IndicatorCombinedLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(address, null);
        }
    }
}
