/*
 * Exposes the addresses behind a switch's register trigger so they can be listed, searched and
 * replaced. The model's TriggerCondition picks the source. BitStatus gives the trigger bit
 * address, WordValue gives the trigger word address, and Condition gives every address of the
 * logic condition through LogicControlConditionAddressProvider. Search results carry a location
 * made by appending the matching SwitchRegisterTriggerTable entry to the parent location.
 * Replacement resolves such a location back to its address through
 * SwitchRegisterTriggerLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    internal class SwitchRegisterTriggerAddressProvider : AddressProvider
    {
        /// <summary>
        /// The model is read again on every call, so results follow TriggerCondition changes made
        /// after construction.
        /// </summary>
        private readonly ISwitchTriggerConditionData _model;

        public SwitchRegisterTriggerAddressProvider([NotNull] ISwitchTriggerConditionData model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));
            _model = model;
        }

        /// <summary>
        /// As a yield iterator, this checks TriggerCondition only when enumeration starts, not when
        /// GetAddresses is called; any other TriggerCondition value yields an empty sequence.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.TriggerCondition == TriggerCondition.BitStatus)
                yield return new NewAddressToWriteableAddressAdapter(_model.TriggerBitAddress);

            if (_model.TriggerCondition == TriggerCondition.WordValue)
                yield return new NewAddressToWriteableAddressAdapter(_model.TriggerWordAddress);

            if (_model.TriggerCondition == TriggerCondition.Condition)
            {
                var provider = new LogicControlConditionAddressProvider(_model.LogicCondition);
                foreach (var address in provider.GetAddresses())
                    yield return address;
            }
        }

        /// <summary>
        /// The filter is passed on unchanged. A Condition trigger nests two location levels, the
        /// Condition entry and then the LogicCondition entry, before the logic condition provider
        /// searches under them.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, Boolean> filter)
        {
            if (_model.TriggerCondition == TriggerCondition.BitStatus)
                foreach (var address in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.TriggerBitAddress), parentLocation.AppendNew(SwitchRegisterTriggerTable.BitStatus), filter))
                    yield return address;

            if (_model.TriggerCondition == TriggerCondition.WordValue)
                foreach (var address in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.TriggerWordAddress),
                    parentLocation.AppendNew(SwitchRegisterTriggerTable.WordValue), filter))
                    yield return address;

            if (_model.TriggerCondition == TriggerCondition.Condition)
            {
                var location = parentLocation.AppendNew(SwitchRegisterTriggerTable.Condition);
                foreach (
                    var result in
                        new LogicControlConditionAddressProvider(_model.LogicCondition).FindAddresses(
                            location.AppendNew(ConditionControlLocationTable.LogicCondition), filter))
                    yield return result;
            }
        }

        /// <summary>
        /// The location manager turns the locating context back into the concrete address, and
        /// options produces the replacement, which is returned without being written to the model
        /// here.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var address = new SwitchRegisterTriggerLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(address, null);
        }
    }
}
