/*
 * Supplies the addresses held by a condition-controlled model. Enumerating or searching yields
 * entries only when the model's effective type is Condition and a condition object is set. In that
 * case the work goes to a new EffectiveConditionAddressProvider built on that condition; otherwise
 * the sequence is empty. Replacing an address uses ConditionControlLocationManager to fetch the
 * address at the located position, then hands it to the options.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{


    public class ConditionControlAddressProvider : AddressProvider
    {


        private readonly IConditionControlData _model;


        public ConditionControlAddressProvider([NotNull] IConditionControlData model)
        {
            // Rejecting null here lets every later member use _model without checks.
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }



        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The model is read on each enumeration, not at construction, so later changes to
            // EffectiveType or EffectiveCondition show up in the next call. A Condition type with
            // a null condition yields nothing.
            if (_model.EffectiveType == EffectiveType.Condition && _model.EffectiveCondition != null)
            {
                foreach (var w in new EffectiveConditionAddressProvider(_model.EffectiveCondition).GetAddresses())
                {
                    yield return w;
                }
            }
        }



        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            if (_model.EffectiveType == EffectiveType.Condition && _model.EffectiveCondition != null)
            {
                // parentLocation and filter pass through unchanged, so results are relative to the
                // caller's location.
                foreach (var v in new EffectiveConditionAddressProvider(_model.EffectiveCondition).FindAddresses(parentLocation, filter))
                {
                    yield return v;
                }
            }
        }





        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context picks which address is replaced.
            return options.Replace(
                new ConditionControlLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
