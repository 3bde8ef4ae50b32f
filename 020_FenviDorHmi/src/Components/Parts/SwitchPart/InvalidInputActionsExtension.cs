/*
 * Translates InvalidInputActions to InvalidInputActionsDto and back, pairing ShowErrorState with
 * ShowErrorState and KeepCurrentState with KeepCurrentState by name rather than by numeric value.
 * Each method is a single switch with no default branch, so any value outside those two cases
 * falls past the switch into the throw.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    static public class InvalidInputActionsExtension
    {
        static public FenviDor.Components.Parts.SwitchPart.InvalidInputActionsDto ToDto(this InvalidInputActions invalidInputActions)
        {
            switch (invalidInputActions)
            {
            case InvalidInputActions.ShowErrorState:
                return FenviDor.Components.Parts.SwitchPart.InvalidInputActionsDto.ShowErrorState;
            case InvalidInputActions.KeepCurrentState:
                return FenviDor.Components.Parts.SwitchPart.InvalidInputActionsDto.KeepCurrentState;
            }
            // A member added to InvalidInputActions without a case here still compiles but throws
            // here at runtime, so both methods need the new case.
            throw new System.InvalidCastException("unknown type:" + invalidInputActions.GetType()?.ToString() + "." + invalidInputActions.ToString());
        }
        static public InvalidInputActions FromDto(this FenviDor.Components.Parts.SwitchPart.InvalidInputActionsDto invalidInputActionsDto)
        {
            switch (invalidInputActionsDto)
            {
            case FenviDor.Components.Parts.SwitchPart.InvalidInputActionsDto.ShowErrorState:
                return InvalidInputActions.ShowErrorState;
            case FenviDor.Components.Parts.SwitchPart.InvalidInputActionsDto.KeepCurrentState:
                return InvalidInputActions.KeepCurrentState;
            }
            throw new System.InvalidCastException("unknown type:" + invalidInputActionsDto.GetType()?.ToString() + "." + invalidInputActionsDto.ToString());
        }
    }
}
