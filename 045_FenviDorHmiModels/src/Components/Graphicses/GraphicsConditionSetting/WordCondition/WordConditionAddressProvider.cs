/*
 * Reports, searches and replaces the addresses held by a word condition, which pairs an A number
 * with a B number. Both listing and searching hand each number to a NumberAddressProvider, always
 * B before A, and include B only when RelationshipAB is not None. Search results carry the
 * NumberAValue or NumberBValue frame, which WordConditionLocationManager reads when
 * ReplaceAddressCore resolves them.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System.Collections.Generic;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition{
    internal class WordConditionAddressProvider:AddressProvider{
        private readonly IWordConditionModel _model;
        /// <inheritdoc />
        public WordConditionAddressProvider([NotNull] IWordConditionModel model){
            if (model == null){
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // With any relationship other than None, the list holds B's addresses followed by A's.
            List<IWritableAddress> allAddresses = new List<IWritableAddress>();
            // B takes part only when the relationship is not None, so its addresses are
            // left out of the list then.
            if (_model.RelationshipAB != RelationshipType.None){
                allAddresses.AddRange(new NumberAddressProvider(_model.BValue).GetAddresses());

            }

            allAddresses.AddRange(new NumberAddressProvider(_model.AValue).GetAddresses());

            return allAddresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter){
            // Same rule and order as GetAddresses; each number is searched under its own frame
            // appended to parentLocation, and filter is passed through unchanged.
            List<AddressSearchResult> result = new List<AddressSearchResult>();
            if (_model.RelationshipAB != RelationshipType.None){

                result.AddRange(new NumberAddressProvider(_model.BValue).FindAddresses(parentLocation.AppendNew(WordConditionLocationTable.NumberBValue), filter));

            }

            result.AddRange(new NumberAddressProvider(_model.AValue).FindAddresses(parentLocation.AppendNew(WordConditionLocationTable.NumberAValue), filter));
            return result;
        }

        /// <summary>
        /// Resolves the address through the location manager, so a B path under None
        /// resolves to no data.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options){
            WordConditionLocationManager wordConditionLocationManager = new WordConditionLocationManager(_model);
            IWritableAddress addressData = wordConditionLocationManager.GetData<IWritableAddress>(locatingContext);
            return options.Replace(addressData);
        }
    }
}
