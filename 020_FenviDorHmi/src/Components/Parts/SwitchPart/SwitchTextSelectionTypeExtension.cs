/*
 * Maps the switch text selection, Begin or End, between the HMI enum and its DTO by member name,
 * in both directions. FromDto(ToDto(x)) returns x for both members, and any other value throws
 * InvalidCastException.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart {
  public static class SwitchTextSelectionTypeExtension {
    public static FenviDor.Components.Parts.SwitchPart.SwitchTextSelectionTypeDto ToDto(
        this SwitchTextSelectionType switchTextSelectionType) {
      switch (switchTextSelectionType) {
        case SwitchTextSelectionType.Begin:
          return FenviDor.Components.Parts.SwitchPart.SwitchTextSelectionTypeDto.Begin;
        case SwitchTextSelectionType.End:
          return FenviDor.Components.Parts.SwitchPart.SwitchTextSelectionTypeDto.End;
        // Reached for integer-cast values that match neither member, and for any member added to
        // the enum without a case here.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchTextSelectionType.GetType()?.ToString() +
              "." +
              switchTextSelectionType.ToString());
      }
    }
    public static SwitchTextSelectionType FromDto(
        this FenviDor.Components.Parts.SwitchPart.
        SwitchTextSelectionTypeDto switchTextSelectionTypeDto) {
      switch (switchTextSelectionTypeDto) {
        case FenviDor.Components.Parts.SwitchPart.SwitchTextSelectionTypeDto.Begin:
          return SwitchTextSelectionType.Begin;
        case FenviDor.Components.Parts.SwitchPart.SwitchTextSelectionTypeDto.End:
          return SwitchTextSelectionType.End;
        default:
          // The reported type here is the DTO enum, since that is what is being converted.
          throw new System.InvalidCastException(
              "unknown type:" +
              switchTextSelectionTypeDto.GetType()?.ToString() +
              "." +
              switchTextSelectionTypeDto.ToString());
      }
    }
  }
}
