/*
 * Converts a switch part's window function, Switch, Close, Popup, Return, ControlBar or BackHome,
 * between the HMI enum and the DTO enum. Both methods are name-for-name switches over the same six
 * members, so they invert each other. The enums' numeric values may differ without changing the
 * result. A value that is not one of the six, such as an integer cast to either enum, throws
 * InvalidCastException whose message gives the type name and the value.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart {
  public static class SwitchWindowFuncTypeExtension {
    public static FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto ToDto(
        this SwitchWindowFuncType switchWindowFuncType) {
      switch (switchWindowFuncType) {
        case SwitchWindowFuncType.Switch:
          return FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.Switch;
        case SwitchWindowFuncType.Close:
          return FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.Close;
        case SwitchWindowFuncType.Popup:
          return FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.Popup;
        case SwitchWindowFuncType.Return:
          return FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.Return;
        case SwitchWindowFuncType.ControlBar:
          return FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.ControlBar;
        case SwitchWindowFuncType.BackHome:
          return FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.BackHome;
        // A window function added to one enum needs a case in both methods here; otherwise
        // converting it throws instead of falling back to another function.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchWindowFuncType.GetType()?.ToString() +
              "." +
              switchWindowFuncType.ToString());
      }
    }
    public static SwitchWindowFuncType FromDto(
        this FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto
        switchWindowFuncTypeDto) {
      switch (switchWindowFuncTypeDto) {
        case FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.Switch:
          return SwitchWindowFuncType.Switch;
        case FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.Close:
          return SwitchWindowFuncType.Close;
        case FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.Popup:
          return SwitchWindowFuncType.Popup;
        case FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.Return:
          return SwitchWindowFuncType.Return;
        case FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.ControlBar:
          return SwitchWindowFuncType.ControlBar;
        case FenviDor.Components.Parts.SwitchPart.SwitchWindowFuncTypeDto.BackHome:
          return SwitchWindowFuncType.BackHome;
        // For an undefined value the message ends with its number, since ToString of such an enum
        // value prints the integer.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchWindowFuncTypeDto.GetType()?.ToString() +
              "." +
              switchWindowFuncTypeDto.ToString());
      }
    }
  }
}
