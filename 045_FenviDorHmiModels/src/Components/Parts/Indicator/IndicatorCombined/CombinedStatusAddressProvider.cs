/*
 * Exposes the addresses held by one combined status, all of which come from its word condition.
 * GetAddresses and FindAddressesCore each wrap _model.Condition in a new
 * WordConditionAddressProvider, and FindAddressesCore tags its results with a WordCondition frame
 * under the parent location. ReplaceAddressCore goes the other way. CombinedStatusLocationManager
 * reads that frame back from the locating context and passes the rest of the path to
 * WordConditionLocationManager, so the frame written when finding must be the one read when
 * replacing.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined {
    public class CombinedStatusAddressProvider : AddressProvider {
        private readonly ICombinedStatus _model;

        public CombinedStatusAddressProvider(ICombinedStatus model) {
            if (model == null) {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses() {
            var collection = new List<IWritableAddress>();
            // Copied into a new list, so the caller gets a filled list rather than the word
            // condition provider's own sequence.
            collection.AddRange(new WordConditionAddressProvider(_model.Condition).GetAddresses());
            return collection;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter) {
            var collection = new List<AddressSearchResult>();
            collection.AddRange(new WordConditionAddressProvider(_model.Condition).FindAddresses(parentLocation.AppendNew(IndicatorCombinedLocationTable.WordCondition), filter));
            return collection;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options) {
            // GetData follows the remaining frames of locatingContext to the address to replace; a
            // path whose next frame is not WordCondition raises
            // NotRecognizedLocationFrameException in GetDataCore below.
            var address = new CombinedStatusLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(address, null);
        }
    }

    public class CombinedStatusLocationManager : Models.Locating.LocationManager {
        private readonly ICombinedStatus _model;

        public CombinedStatusLocationManager(ICombinedStatus model) {
            if (model == null) {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null) {
            if (locatingContext == null) {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes this frame, so the word condition manager receives only the frames
            // after it.
            var curFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (curFrame == IndicatorCombinedLocationTable.WordCondition) {
                return new WordConditionLocationManager(_model.Condition).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(curFrame);
        }
    }
}
