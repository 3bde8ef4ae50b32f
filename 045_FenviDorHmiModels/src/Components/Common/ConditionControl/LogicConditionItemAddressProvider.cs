/*
 * Lists and searches the addresses of one logic-condition item. A Bit item has a single address,
 * while any other type is treated as a word item: its own address comes first, followed by the
 * addresses of its nested word condition. Each model address is wrapped in
 * NewAddressToWriteableAddressAdapter. FindAddressesCore tags each result with the frame that
 * LogicConditionItemLocationManager later dequeues. ReplaceAddressCore relies on those same frames
 * to resolve a location back to its address before applying the replace options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
    public class LogicConditionItemAddressProvider : AddressProvider
    {
        readonly ILogicConditionItemData _model;

        public LogicConditionItemAddressProvider([NotNullAttribute] ILogicConditionItemData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Only Bit is tested, so every other LogicConditionType takes the word branch.
            if (_model.LogicCondition == LogicConditionType.Bit) {
                yield return new NewAddressToWriteableAddressAdapter(_model.BitLogic.Address);
            } else {
                yield return new NewAddressToWriteableAddressAdapter(_model.WordLogic.Address);
                // A word item therefore yields at least one address, followed by whatever
                // WordConditionAddressProvider returns for the nested condition.
                foreach (var addr in new WordConditionAddressProvider(_model.WordLogic.WordCondition).GetAddresses()) {
                    yield return addr;
                }
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            if (_model.LogicCondition == LogicConditionType.Bit) {
                foreach (var addr in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.BitLogic.Address),
                    parentLocation.AppendNew(ConditionControlLocationTable.BitConditionAddress), filter)) {
                    yield return addr;
                }
            } else {
                // The word address and the nested word condition get separate frames, so during
                // replacement a location can be told apart as the item's own address or an address
                // inside the condition.
                foreach (var addr in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.WordLogic.Address),
                    parentLocation.AppendNew(ConditionControlLocationTable.WordConditionAddress), filter)) {
                    yield return addr;
                }

                foreach (var addr in new WordConditionAddressProvider(_model.WordLogic.WordCondition).FindAddresses(
                    parentLocation.AppendNew(ConditionControlLocationTable.WordCondition), filter)) {
                    yield return addr;
                }
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return
                options.Replace(
                    new LogicConditionItemLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
