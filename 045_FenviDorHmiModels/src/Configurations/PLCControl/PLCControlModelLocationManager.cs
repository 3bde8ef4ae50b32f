/*
 * Resolves a location path inside a PLC control configuration to the object it names, and allows
 * each step only for certain control types and trigger conditions. GetDataCore takes the first
 * frame from the context. Address frames either hand the address to the callback when no frames
 * remain or pass the rest of the path to an AddressLocationManager. Trigger condition frames pass
 * the rest to a PLCTriggerConditionLocationManager. Every nested manager dequeues from the same
 * context, so the path is used up step by step across them.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    /// <summary>
    /// 表示关于<see cref="IPLCControlModel"/>的<see cref="LocationManager"/>。
    /// </summary>
    public class PLCControlModelLocationManager : LocationManager
    {
        /// <summary>
        /// The configuration read by every lookup; the constructor sets it once and it is never
        /// null.
        /// </summary>
        private readonly IPLCControlModel _model;

        /// <summary>
        /// 使用指定的<see cref="IPLCControlModel"/>初始化<see cref="PLCControlModelLocationManager"/>类的新实例。
        /// </summary>
        /// <param name="model"><see cref="IPLCControlModel"/>。</param>
        public PLCControlModelLocationManager([NotNull] IPLCControlModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Dequeue removes the first frame, so the nested managers called below see only the
            // frames after it.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            // The trigger address applies to the listed control types. For background light, macro
            // and sound control it applies only when their own trigger condition is not Condition,
            // because those paths go through a condition frame instead. For example, SoundControl
            // with a Condition trigger gets false here.
            if (locationFrame == PLCControlConfigLocationTable.TriggerAddress)
            {
                if (_model.ControlType == PLCControlType.SwitchBasicWindow
                    || _model.ControlType == PLCControlType.ReportCurWindowID
                    || (_model.ControlType == PLCControlType.BGLightControl
                    && !(_model.BGLightControlTriggerCondition.Condition == PLCTriggerConditionType.Condition))
                    || (_model.ControlType == PLCControlType.ProcessMacro
                    && !(_model.ProcessMacroTriggerCondition.Condition == PLCTriggerConditionType.Condition))
                    || (_model.ControlType == PLCControlType.SoundControl
                    && !(_model.SoundControlTriggerCondition.Condition == PLCTriggerConditionType.Condition))
                    || _model.ControlType == PLCControlType.PrintScreen
                    || _model.ControlType == PLCControlType.ForceBuzzer)
                {
                    // With no frames left, the path ends at the address itself, which is handed to
                    // getData (if given) and counted as found. Otherwise the address manager
                    // resolves the deeper frames.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                            getData.Invoke(_model.TriggerAddress);
                        return true;
                    }

                    return new AddressLocationManager(_model.TriggerAddress).TryGetData(locatingContext, getData);
                }

                // A trigger address frame for any other control type is reported as not found
                // instead of throwing.
                return false;
            }

            // The window, macro and audio id frames are accepted for every control type and pass
            // nothing to getData.
            if (locationFrame == PLCControlConfigLocationTable.EffectiveWindowsId)
            {
                return true;
            }

            // A condition frame is followed only when the control type matches and its trigger is
            // Condition. When either check fails, no later check matches it either, so the frame
            // reaches the exception at the bottom.
            if (locationFrame == PLCControlConfigLocationTable.BGLightControlTriggerCondition
                && _model.ControlType == PLCControlType.BGLightControl
                && _model.BGLightControlTriggerCondition.Condition == PLCTriggerConditionType.Condition)
            {
                return new PLCTriggerConditionLocationManager(_model.BGLightControlTriggerCondition).TryGetData(locatingContext, getData);
            }

            if (locationFrame == PLCControlConfigLocationTable.MacroID)
            {
                return true;
            }

            if (locationFrame == PLCControlConfigLocationTable.ProcessMacroTriggerCondition
                && _model.ControlType == PLCControlType.ProcessMacro
                && _model.ProcessMacroTriggerCondition.Condition == PLCTriggerConditionType.Condition)
            {
                return new PLCTriggerConditionLocationManager(_model.ProcessMacroTriggerCondition).TryGetData(locatingContext, getData);
            }

            if (locationFrame == PLCControlConfigLocationTable.AudioID)
            {
                return true;
            }

            if (locationFrame == PLCControlConfigLocationTable.SoundControlTriggerCondition
                && _model.ControlType == PLCControlType.SoundControl
                && _model.SoundControlTriggerCondition.Condition == PLCTriggerConditionType.Condition)
            {
                return new PLCTriggerConditionLocationManager(_model.SoundControlTriggerCondition).TryGetData(locatingContext, getData);
            }

            // The capture screen addresses follow the trigger address pattern: hand over the
            // address when the path ends, else descend into it. The window address is accepted
            // only while the capture window id type is PlcWindow.
            if (locationFrame == PLCControlConfigLocationTable.TriggerBitAddress
                && _model.ControlType == PLCControlType.CaptureScreen)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData.Invoke(_model.TriggerBitAddress);
                    return true;
                }

                return new AddressLocationManager(_model.TriggerBitAddress).TryGetData(locatingContext, getData);
            }

            if (locationFrame == PLCControlConfigLocationTable.CaptureWindowAddress
                && _model.ControlType == PLCControlType.CaptureScreen
                && _model.CaptureWindowIdType == CaptureWindowIdType.PlcWindow)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                        getData.Invoke(_model.CaptureWindowAddress);
                    return true;
                }

                return new AddressLocationManager(_model.CaptureWindowAddress).TryGetData(locatingContext, getData);
            }

            // The capture window id frame resolves as found without passing any data to the callback.
            if (locationFrame == PLCControlConfigLocationTable.CaptureWindowId)
            {
                return true;
            }

            // Any frame not matched above ends here, including a known frame whose type checks
            // failed.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
