/*
 * Resolves a location path inside a timer's trigger-and-break settings. It dequeues one identity
 * frame and returns data only when the model's trigger condition, close condition or
 * status-register flag makes that target active; otherwise it returns false. When the path ends at
 * an address, the address itself goes to getData. Deeper paths go to AddressLocationManager,
 * GraphicsConditionLocationManager or NumberLocationManager. Entries of a condition list are
 * picked by the index frame that must come next.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Number;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak
{
    public class TimerTriggerAndBreakLocationManager : LocationManager
    {
        private readonly ITimerTriggerAndBreakModel _model;

        public TimerTriggerAndBreakLocationManager([NotNull] ITimerTriggerAndBreakModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore([NotNull] LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == TriggerAndBreakLocationTable.TriggerBitAddress)
            {
                // The bit address counts only under the BitStatus trigger condition. Under any
                // other condition the stored address is ignored and false is returned, even when
                // it is set.
                if (_model.TriggerCondition == TriggerCondition.BitStatus)
                {
                    // When no frame is left, the caller wants the address object itself. It goes
                    // to getData, which may be null, in which case only success is reported.
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(_model.TriggerBitAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.TriggerBitAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }

            if (frame == TriggerAndBreakLocationTable.TriggerWordAddress)
            {
                if (_model.TriggerCondition == TriggerCondition.WordValue)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(_model.TriggerWordAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.TriggerWordAddress).TryGetData(locatingContext, getData);
                }
                return false;
            }

            if (frame == TriggerAndBreakLocationTable.StatusRegisterAddress)
            {
                // The status register needs both the flag and a loaded address, because the flag
                // is loaded separately and can be true while the address is null.
                if (_model.IsStatusRegister && _model.StatusRegisterAddress != null)
                {
                    if (!locatingContext.HasFrame)
                    {
                        getData?.Invoke(_model.StatusRegisterAddress);
                        return true;
                    }
                    return new AddressLocationManager(_model.StatusRegisterAddress).TryGetData(locatingContext, getData);
                }
                return false;
            }

            if (frame == TriggerAndBreakLocationTable.TriggerCondition)
            {
                // Under the Condition trigger, TriggerConditionCollection must be non-null here,
                // because Any() is called on it. An empty list gives false before any index frame
                // is read.
                if (_model.TriggerCondition == TriggerCondition.Condition && _model.TriggerConditionCollection.Any())
                {
                    // The next frame must be an index. An index beyond the list, for example 2
                    // when the list has two entries, makes the ToList indexer throw
                    // ArgumentOutOfRangeException.
                    var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();

                    return
                        new GraphicsConditionLocationManager(_model.TriggerConditionCollection.ToList()[
                            indexLocationFrame.Index]).TryGetData(locatingContext, getData);
                }
                return false;
            }

            if (frame == TriggerAndBreakLocationTable.RepeatFrequency)
            {
                // The && chain builds and queries NumberLocationManager only for an
                // ExceedFrequency close condition whose trigger is not BitStatus. For example, a
                // BitStatus trigger with ExceedFrequency returns false without touching
                // RepeatFrequency.
                return _model.CloseCondition == CloseCondition.ExceedFrequency && _model.TriggerCondition != TriggerCondition.BitStatus &&
                       new NumberLocationManager(_model.RepeatFrequency).TryGetData(locatingContext, getData);
            }

            if (frame == TriggerAndBreakLocationTable.TriggerConditionCollection)
            {
                // This frame reaches entries of CloseConditionCollection and is active only under
                // the Condition close condition. The list must be non-null for the Any() call.
                if (_model.CloseCondition == CloseCondition.Condition && _model.CloseConditionCollection.Any())
                {
                    var graphicsConditionSettingModels = _model.CloseConditionCollection.ToList();
                    var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();

                    return
                        new GraphicsConditionLocationManager(graphicsConditionSettingModels[indexLocationFrame.Index]).TryGetData(locatingContext, getData);
                }
                return false;
            }

            // The six frames of TriggerAndBreakLocationTable are all handled above. Only a frame
            // outside them throws, so false always means an inactive target and never an unknown
            // one.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
