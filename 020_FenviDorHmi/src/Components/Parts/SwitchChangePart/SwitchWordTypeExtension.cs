/*
 * Maps the switch-change word operation, Add or Subtract, between the HMI enum and its DTO by
 * name, in both directions. Any other value throws InvalidCastException whose message gives the
 * enum's type name and the value.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchChangePart {
  public static class SwitchWordTypeExtension {
    public static FenviDor.Components.Parts.SwitchChangePart.SwitchWordTypeDto
        ToDto(this SwitchWordType switchWordType) {
      switch (switchWordType) {
        case SwitchWordType.Add:
          return FenviDor.Components.Parts.SwitchChangePart.SwitchWordTypeDto.Add;
        case SwitchWordType.Subtract:
          return FenviDor.Components.Parts.SwitchChangePart.SwitchWordTypeDto.
              Subtract;
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchWordType.GetType()?.ToString() +
              "." +
              switchWordType.ToString());
      }
    }
    public static SwitchWordType FromDto(
        this FenviDor.Components.Parts.SwitchChangePart.SwitchWordTypeDto
        switchWordTypeDto) {
      switch (switchWordTypeDto) {
        case FenviDor.Components.Parts.SwitchChangePart.SwitchWordTypeDto.Add:
          return SwitchWordType.Add;
        case FenviDor.Components.Parts.SwitchChangePart.SwitchWordTypeDto.Subtract:
          return SwitchWordType.Subtract;
        // For a value that is not a named member, ToString yields its number, so the message ends
        // in that number after the dot.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchWordTypeDto.GetType()?.ToString() +
              "." +
              switchWordTypeDto.ToString());
      }
    }
  }
}
