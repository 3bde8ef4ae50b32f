/*
 * Converts TriggerMode to TriggerModeDto and back for OffToOn, OnToOff and OnOff, picking the
 * same-named member in each direction. The switches mirror each other, so each of the three
 * converts there and back unchanged, and neither method keeps state.
 */
using FenviDor.Components.Parts.TimerPart;

namespace FenviDor.Hmi.Components.Parts.TimerPart
{
    static public class TriggerModeExtension
    {
        static public FenviDor.Components.Parts.TimerPart.TriggerModeDto ToDto(this TriggerMode triggerMode)
        {
            switch (triggerMode)
            {
            case TriggerMode.OffToOn:
                return FenviDor.Components.Parts.TimerPart.TriggerModeDto.OffToOn;
            case TriggerMode.OnToOff:
                return FenviDor.Components.Parts.TimerPart.TriggerModeDto.OnToOff;
            case TriggerMode.OnOff:
                return FenviDor.Components.Parts.TimerPart.TriggerModeDto.OnOff;
            }
            // Any other value throws InvalidCastException; there is no default trigger mode.
            throw new System.InvalidCastException("unknown type:" + triggerMode.GetType()?.ToString() + "." + triggerMode.ToString());
        }
        static public TriggerMode FromDto(this FenviDor.Components.Parts.TimerPart.TriggerModeDto triggerModeDto)
        {
            switch (triggerModeDto)
            {
            case FenviDor.Components.Parts.TimerPart.TriggerModeDto.OffToOn:
                return TriggerMode.OffToOn;
            case FenviDor.Components.Parts.TimerPart.TriggerModeDto.OnToOff:
                return TriggerMode.OnToOff;
            case FenviDor.Components.Parts.TimerPart.TriggerModeDto.OnOff:
                return TriggerMode.OnOff;
            }
            // FromDto likewise throws for a TriggerModeDto outside the three cases rather than
            // choosing one of them.
            throw new System.InvalidCastException("unknown type:" + triggerModeDto.GetType()?.ToString() + "." + triggerModeDto.ToString());
        }
    }
}
