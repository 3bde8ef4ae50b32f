/*
 * Resolves a location path inside a switch trigger condition. The first frame picks the bit
 * address, the word address or the logic condition. If no frames remain, the matching object is
 * handed to getData. Otherwise the rest of the path goes to an AddressLocationManager or a
 * LogicControlConditionLocationManager. Any other first frame throws
 * NotRecognizedLocationFrameException.
 */
using System;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    public class SwitchRegisterTriggerLocationManager : LocationManager, ILocationChecker
    {
        readonly Hmi.Components.Parts.SwitchPart.ISwitchTriggerConditionData _model;

        public SwitchRegisterTriggerLocationManager([NotNull] Hmi.Components.Parts.SwitchPart.ISwitchTriggerConditionData model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Delegates to the inherited IsLoactionValid check.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if(locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // Dequeue consumes the frame, so each branch works only on the frames that remain
            // after it.
            var id = locatingContext.Dequeue<IdentityLocationFrame>();
            if (id == SwitchRegisterTriggerTable.BitStatus)
            {
                if(!locatingContext.HasFrame)
                {
                    // getData is optional. The method still returns true when it is null, so
                    // callers can test whether a path resolves without receiving the data.
                    if(getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(_model.TriggerBitAddress));

                    return true;
                }

                // Frames left after BitStatus are resolved inside the bit address, through an
                // adapter that presents it as a writable address.
                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.TriggerBitAddress)).TryGetData(locatingContext, getData);
            }

            if (id == SwitchRegisterTriggerTable.WordValue)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData(new NewAddressToWriteableAddressAdapter(_model.TriggerWordAddress));

                    return true;
                }

                // Frames left after WordValue are resolved inside the word address in the same
                // way.
                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.TriggerWordAddress)).TryGetData(locatingContext, getData);
            }

            if(id == SwitchRegisterTriggerTable.Condition)
            {
                // The Condition path carries one more frame after Condition. It is consumed here
                // before the check for remaining frames, and its value is not used afterwards.
                id = locatingContext.Dequeue<IdentityLocationFrame>();
                if (!locatingContext.HasFrame)
                {
                    // At the end of a Condition path, getData receives a
                    // LogicControlConditionLocationManager that wraps the condition, not the
                    // condition data itself.
                    if (getData != null)
                        getData(new LogicControlConditionLocationManager(_model.LogicCondition));

                    return true;
                }

                return new LogicControlConditionLocationManager(_model.LogicCondition).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(id);
        }
    }
}
