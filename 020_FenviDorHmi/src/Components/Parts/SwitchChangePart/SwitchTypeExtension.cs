/*
 * Converts the switch action, Open, Close, Not, Reset or ButtonTask, between the HMI enum and the
 * DTO enum. Both methods are name-for-name switches that invert each other over these five
 * members, so a ToDto then FromDto round trip returns the original value. Values outside the five
 * reach the default branch and throw InvalidCastException naming the type and the value.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchChangePart {
  public static class SwitchTypeExtension {
    public static FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto ToDto(
        this SwitchType switchType) {
      switch (switchType) {
        case SwitchType.Open:
          return FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto.Open;
        case SwitchType.Close:
          return FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto.Close;
        case SwitchType.Not:
          return FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto.Not;
        case SwitchType.Reset:
          return FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto.Reset;
        case SwitchType.ButtonTask:
          return FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto.ButtonTask;
        // An added switch action needs a case in both ToDto and FromDto. Without one, converting
        // that action throws here instead of mapping to any other action.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchType.GetType()?.ToString() +
              "." +
              switchType.ToString());
      }
    }
    public static SwitchType FromDto(
        this FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto switchTypeDto) {
      switch (switchTypeDto) {
        case FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto.Open:
          return SwitchType.Open;
        case FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto.Close:
          return SwitchType.Close;
        case FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto.Not:
          return SwitchType.Not;
        case FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto.Reset:
          return SwitchType.Reset;
        case FenviDor.Components.Parts.SwitchChangePart.SwitchTypeDto.ButtonTask:
          return SwitchType.ButtonTask;
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchTypeDto.GetType()?.ToString() +
              "." +
              switchTypeDto.ToString());
      }
    }
  }
}
