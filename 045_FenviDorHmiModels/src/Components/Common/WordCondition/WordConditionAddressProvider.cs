/*
 * Collects and searches the addresses used by a word condition by delegating to a
 * VariableAddressProvider for each of its two variables. Variable A always takes part; B takes
 * part only when Relationship is not None. Search results carry a location built by appending the
 * A or B view frame to the parent location. Replacement resolves that same path back through
 * WordConditionLocationManager.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.WordCondition
{
    public class WordConditionAddressProvider : AddressProvider
    {
        private readonly IWordCondition _model;

        public WordConditionAddressProvider(IWordCondition model)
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

            // B's addresses are added before A's, so when both are present the list starts with B.
            if (_model.Relationship != RelationshipType.None)
            {
                addresses.AddRange(new VariableAddressProvider(_model.BValue).GetAddresses());
            }
            addresses.AddRange(new VariableAddressProvider(_model.AValue).GetAddresses());
            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            var results = new List<AddressSearchResult>();

            // This is the same Relationship gate as in GetAddresses, and it matches
            // WordConditionLocationManager, which returns false for the B view when Relationship
            // is None.
            if (_model.Relationship != RelationshipType.None)
            {
                results.AddRange(new VariableAddressProvider(_model.BValue).FindAddresses(parentLocation.AppendNew(WordConditionLocationTable.VariableBView), filter));
            }

            results.AddRange(new VariableAddressProvider(_model.AValue).FindAddresses(parentLocation.AppendNew(WordConditionLocationTable.VariableAView), filter));
            return results;
        }

        protected override IAddress ReplaceAddressCore(FenviDor.Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The path in locatingContext is resolved to the current writable address, which is
            // passed to options.Replace with null as its second argument; whatever Replace returns
            // is the result.
            return options.Replace(new WordConditionLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
