/*
 * Lists, finds and replaces the register addresses held by one word status of an indicator. Only a
 * status whose ConditionType is Range has addresses, all taken from its word condition. For other
 * condition types, both listing and searching return empty lists.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord
{
    public class WordStatusAddressProvider : AddressProvider
    {
        private readonly FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty.IWordStatus _model;

        public WordStatusAddressProvider(FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty.IWordStatus model)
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
            if (_model.ConditionType == StateConditionType.Range)
            {
                addresses.AddRange((new WordConditionAddressProvider(_model.WordCondition).GetAddresses()));
            }

            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();
            if (_model.ConditionType == StateConditionType.Range)
            {
                // Results are placed under parentLocation plus the WordCondition frame. A later
                // replace can then route the location back through WordStatusLocationManager to
                // the same condition.
                results.AddRange(new WordConditionAddressProvider(_model.WordCondition).FindAddresses(
                    parentLocation.AppendNew(IndicatorWordLocationTable.WordCondition),
                    filter));
            }

            return results;
        }

        /// <summary>
        /// Resolves the location to the current writable address through WordStatusLocationManager,
        /// then hands it to options.Replace. A location that does not start with WordCondition
        /// throws NotRecognizedLocationFrameException.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(
                new WordStatusLocationManager(_model).GetData<IWritableAddress>(locatingContext),
                null);
        }
    }
}
