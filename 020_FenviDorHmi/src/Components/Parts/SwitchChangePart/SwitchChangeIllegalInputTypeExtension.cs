/*
 * Converts the rule for illegal switch-change input, ShowErrorState or KeepCurrentState, between
 * the HMI enum and the DTO enum. Each direction is a name-for-name switch. The two methods invert
 * each other for these two members and throw InvalidCastException for anything else.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchChangePart {
  public static class SwitchChangeIllegalInputTypeExtension {
    public static FenviDor.Components.Parts.SwitchChangePart.
        SwitchChangeIllegalInputTypeDto ToDto(
        this SwitchChangeIllegalInputType switchChangeIllegalInputType) {
      switch (switchChangeIllegalInputType) {
        case SwitchChangeIllegalInputType.ShowErrorState:
          return FenviDor.Components.Parts.SwitchChangePart.
              SwitchChangeIllegalInputTypeDto.ShowErrorState;
        case SwitchChangeIllegalInputType.KeepCurrentState:
          return FenviDor.Components.Parts.SwitchChangePart.
              SwitchChangeIllegalInputTypeDto.KeepCurrentState;
        // A new member in either enum needs a matching case in both methods here; otherwise
        // converting a part that uses it fails at this throw.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchChangeIllegalInputType.GetType()?.ToString() +
              "." +
              switchChangeIllegalInputType.ToString());
      }
    }
    public static SwitchChangeIllegalInputType FromDto(
        this FenviDor.Components.Parts.SwitchChangePart.
        SwitchChangeIllegalInputTypeDto switchChangeIllegalInputTypeDto) {
      switch (switchChangeIllegalInputTypeDto) {
        case FenviDor.Components.Parts.SwitchChangePart.
            SwitchChangeIllegalInputTypeDto.ShowErrorState:
          return SwitchChangeIllegalInputType.ShowErrorState;
        case FenviDor.Components.Parts.SwitchChangePart.
            SwitchChangeIllegalInputTypeDto.KeepCurrentState:
          return SwitchChangeIllegalInputType.KeepCurrentState;
        // The message carries the DTO type name and the raw value, which prints as a number when
        // it is not a defined member.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchChangeIllegalInputTypeDto.GetType()?.ToString() +
              "." +
              switchChangeIllegalInputTypeDto.ToString());
      }
    }
  }
}
