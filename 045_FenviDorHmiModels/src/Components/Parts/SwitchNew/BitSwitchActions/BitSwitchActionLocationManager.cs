/*
 * Resolves a location inside a bit switch action to the object it points to. It reads frames from
 * a LocatingContext and passes deeper locations on to the address's or the trigger's own location
 * manager.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions
{
    using System;

    using Torvoto.Annotations;

    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.SwitchNew;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Locating;
    using FenviDor.Locating;

    public class BitSwitchActionLocationManager : LocationManager
    {
        public BitSwitchActionLocationManager([NotNull] IBitSwitchActionData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // Dequeue consumes the frame, so any nested manager sees only the frames that come
            // after it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == SwitchSettingsLocationTable.Address)
            {
                // No frames remain, so the address itself is the target. The method reports
                // success even when no getData callback was given.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(new NewAddressToWriteableAddressAdapter(_model.Address));
                    }
                    return true;
                }
                // Frames remain, so they are resolved inside the address by its own location
                // manager.
                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.Address)).TryGetData(locatingContext, getData);
            }
            if (frame == Models.Components.Parts.SwitchPart.SwitchRegisterTriggerTable.RegisterTrigger)
            {
                // The remaining frames are resolved by the trigger's location manager, using the
                // model's trigger data.
                return new Models.Components.Parts.SwitchPart.SwitchRegisterTriggerLocationManager(_model.SwitchTriggerConditionData).TryGetData(locatingContext, getData);
            }

            // An unknown frame throws instead of returning false.
            throw new NotRecognizedLocationFrameException(frame);
        }

        #region Fields

        private readonly IBitSwitchActionData _model;

        #endregion
    }
}
