/*
 * Maps StateConditionType to StateConditionTypeDto and back for the three members Bit, Range and
 * OnLine, choosing the result by member name so the numeric values of the two enums need not line
 * up. ToDto and FromDto mirror each other case for case, so a listed member converted there and
 * back returns the member it started from.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    static public class StateConditionTypeExtension
    {
        static public FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto ToDto(this StateConditionType stateConditionType)
        {
            switch (stateConditionType)
            {
            case StateConditionType.Bit:
                return FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto.Bit;
            case StateConditionType.Range:
                return FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto.Range;
            case StateConditionType.OnLine:
                return FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto.OnLine;
            }
            // Only values outside the three cases get here; the message puts the runtime type name
            // and the value's text after "unknown type:".
            throw new System.InvalidCastException("unknown type:" + stateConditionType.GetType()?.ToString() + "." + stateConditionType.ToString());
        }
        static public StateConditionType FromDto(this FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto stateConditionTypeDto)
        {
            switch (stateConditionTypeDto)
            {
            case FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto.Bit:
                return StateConditionType.Bit;
            case FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto.Range:
                return StateConditionType.Range;
            case FenviDor.Components.Parts.SwitchPart.StateConditionTypeDto.OnLine:
                return StateConditionType.OnLine;
            }
            // FromDto fails the same way on an unlisted Dto value instead of substituting one of
            // the three members.
            throw new System.InvalidCastException("unknown type:" + stateConditionTypeDto.GetType()?.ToString() + "." + stateConditionTypeDto.ToString());
        }
    }
}
