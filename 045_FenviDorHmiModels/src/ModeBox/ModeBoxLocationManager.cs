/*
 * Resolves a location path inside a mode-box model to the object it names. GetDataCore consumes
 * the first frame and matches it against the frames in ModeBoxLocationTable. When the path ends
 * there, it hands back the bit or word address; otherwise it passes the remaining frames to a
 * location manager for that address or for the trigger condition. Each branch succeeds only under
 * the same Trigger mode and condition checks that ModeBoxAddressProvider applies when it lists and
 * searches addresses.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.TriggerConditions;
using FenviDor.Hmi.ModeBox;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.ModeBox
{
    public class ModeBoxLocationManager : Models.Locating.LocationManager
    {
        readonly IModeBoxModel _model;

        public ModeBoxLocationManager([NotNull] IModeBoxModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Example: a context holding only BitAdd, with Trigger mode and a Bit condition, calls
        /// getData with the bit address and returns true. The same context with a Word condition
        /// returns false without calling getData.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // Dequeuing consumes the frame, so any nested manager sees only the frames after it.
            var currentFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (currentFrame == ModeBoxLocationTable.BitAdd)
            {
                if (_model.DataMode == DataMode.Trigger
                    && _model.TriggerConditionInfo.Condition == AddressType.Bit)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.BitSmartAddress);
                        }
                        return true;
                    }
                    return (new AddressLocationManager(_model.BitSmartAddress))
                        .TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (currentFrame == ModeBoxLocationTable.WordAdd)
            {
                if (_model.DataMode == DataMode.Trigger
                    && _model.TriggerConditionInfo.Condition == AddressType.Word)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.WordSmartAddress);
                        }
                        return true;
                    }
                    return (new AddressLocationManager(_model.WordSmartAddress)).TryGetData(locatingContext, getData);
                }
                return false;
            }
            if (currentFrame == ModeBoxLocationTable.TB)
            {
                // The && chain short-circuits, so the trigger condition manager is built and asked
                // only when the mode and condition match.
                return
                    _model.DataMode == DataMode.Trigger
                    && _model.TriggerConditionInfo.Condition == AddressType.Word
                    && (new TriggerConditionLocationManager(_model.TriggerConditionInfo))
                        .TryGetData(locatingContext, getData);
            }
            // An unknown frame throws, while a known frame for an inactive field returns false.
            throw new NotRecognizedLocationFrameException(currentFrame);
        }
    }
}
