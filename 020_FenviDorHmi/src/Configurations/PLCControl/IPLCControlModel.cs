/*
 * Describes one PLC control entry, with ControlType naming the action. It has a trigger address
 * and an optional window it is tied to, then per-action settings: a backlight condition, a macro
 * and its condition, an audio source and its condition, a trigger bit, and window capture with its
 * source type, address and window id.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;

namespace FenviDor.Hmi.Configurations.PLCControl
{
    public interface IPLCControlModel
    {
        PLCControlType ControlType { get; }
        IWritableAddress TriggerAddress { get; }
        bool IsValidOnOpenWindow { get; }
        Guid EffectiveWindowsId { get; }
        IPLCTriggerConditionModel BGLightControlTriggerCondition { get; }
        Guid MacroID { get; }
        IPLCTriggerConditionModel ProcessMacroTriggerCondition { get; }
        AudioType SelectedAudioType { get; }
        Guid AudioID { get; }
        IPLCTriggerConditionModel SoundControlTriggerCondition { get; }
        IWritableAddress TriggerBitAddress { get; }
        CaptureWindowIdType CaptureWindowIdType { get; }
        IWritableAddress CaptureWindowAddress { get; }
        Guid WindowId { get; }
    }
}
