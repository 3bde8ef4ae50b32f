/*
 * Looks up data at a location inside a condition-controlled model. It delegates to
 * EffectiveConditionLocationManager only when the effective type is Condition and a condition is
 * set; otherwise it reports no match.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{


    public class ConditionControlLocationManager : LocationManager
    {


        private readonly IConditionControlData _model;


        public ConditionControlLocationManager([NotNull] IConditionControlData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }



        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)



        {
            // Because of short-circuiting, the nested manager is built only after both checks
            // pass. The optional getData callback is forwarded unchanged, and true is returned
            // only if the nested TryGetData succeeds.
            if (_model.EffectiveType == EffectiveType.Condition
                && _model.EffectiveCondition != null
                && new EffectiveConditionLocationManager(_model.EffectiveCondition).TryGetData<object>(locatingContext, getData))
            {
                return true;
            }

            return false;
        }



    }
}
