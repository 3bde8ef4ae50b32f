/*
 * Resolves a locating path inside a word-switch action down to the object it names. Each call
 * consumes one identity frame and picks a branch: the action's own address, one of four usage
 * operations, or the register trigger. The rest of the context then goes to the matching child
 * location manager. Usage branches that the model has not set return false instead of descending,
 * and an unknown frame throws. The frames matched here come from SwitchSettingsLocationTable and
 * SwitchRegisterTriggerTable.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    public class WordSwitchActionLocationManager : LocationManager
    {
        private readonly IWordSwitchActionData _model;

        public WordSwitchActionLocationManager([NotNull] IWordSwitchActionData model)
        {
            this._model = model ?? throw new ArgumentNullException(nameof(model));
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException(nameof(locatingContext));

            // Dequeue consumes the frame, so each child manager sees only the remainder of the
            // path.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == SwitchSettingsLocationTable.Address)
            {
                // A path ending at Address means the address itself is the target rather than
                // anything inside it.
                if (locatingContext.HasFrame == false)
                {
                    // getData is optional; with null, the call only reports that the path
                    // resolved.
                    getData?.Invoke(new NewAddressToWriteableAddressAdapter(this._model.Address));
                    return true;
                }

                // The model address is wrapped so the address manager can treat it as writable.
                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(this._model.Address))
                    .TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchSettingsLocationTable.ManualCaculate)
            {
                // The && short-circuit skips building a child manager when this usage is unset, so
                // an absent operation yields false rather than a null dereference.
                return (this._model.Usage.ManualCaculate != null) && (new ManualCaculateOperationLocationManager(this._model.Usage.ManualCaculate))
                                                                .TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchSettingsLocationTable.AutoCaculate)
            {
                return (this._model.Usage.AutoCaculate != null) && new AutoCaculateOperationLocationManager(this._model.Usage.AutoCaculate)
                                                                .TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchSettingsLocationTable.ConstSet)
            {
                return (this._model.Usage.ConstSet != null) && new ConstSetOperationLocationManager(this._model.Usage.ConstSet)
                                                            .TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchSettingsLocationTable.LogicCaculate)
            {
                return (this._model.Usage.LogicCaculate != null) && new LogicCaculateOperationLocationManager(this._model.Usage.LogicCaculate)
                                                                 .TryGetData(locatingContext, getData);
            }
            else if (locationFrame == SwitchRegisterTriggerTable.RegisterTrigger)
            {
                // Unlike the usage branches, this one has no null check and always descends into
                // the trigger data.
                return new SwitchRegisterTriggerLocationManager(this._model.SwitchTriggerConditionData)
                                .TryGetData(locatingContext, getData);
            }
            else
            {
                // Throwing rather than returning false tells a malformed path apart from a valid
                // path to an unset usage.
                throw new NotRecognizedLocationFrameException(locationFrame);
            }
        }
    }
}
