/*
 * Exposes the PLC addresses held by an effective-condition model for listing, search and replace,
 * and contributes addresses only when the model is in logic-control mode. GetAddresses and
 * FindAddressesCore each build a fresh LogicControlConditionAddressProvider over the model's logic
 * condition. ReplaceAddressCore resolves the given location through
 * EffectiveConditionLocationManager and passes the address it finds to the replace options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
    public class EffectiveConditionAddressProvider : AddressProvider
    {
        readonly IEffectiveConditionData _model;

        public EffectiveConditionAddressProvider([NotNullAttribute] IEffectiveConditionData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // User-level and user-permission modes hold no addresses, so nothing is yielded for
            // them.
            if (_model.IsLogicControl) {
                var logic = new LogicControlConditionAddressProvider(_model.LogicControlCondition);
                foreach (var addr in logic.GetAddresses()) {
                    yield return addr;
                }
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            if (_model.IsLogicControl) {
                var logic = new LogicControlConditionAddressProvider(_model.LogicControlCondition);
                // The LogicCondition frame added here is the one EffectiveConditionLocationManager
                // dequeues, so a search result can be routed back to the same logic condition
                // during replacement.
                foreach (var addr in logic.FindAddresses(parentLocation.AppendNew(ConditionControlLocationTable.LogicCondition), filter)) {
                    yield return addr;
                }
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(
                new EffectiveConditionLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
