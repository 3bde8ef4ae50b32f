/*
 * Maps the switch-change action enum to and from its DTO by member name. It covers Down, Up and
 * None in both directions, so any of these three survives a ToDto then FromDto round trip
 * unchanged.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchChangePart {
  public static class ActionTypeExtension {
    public static FenviDor.Components.Parts.SwitchChangePart.ActionTypeDto ToDto(
        this ActionType actionType) {
      switch (actionType) {
        case ActionType.Down:
          return FenviDor.Components.Parts.SwitchChangePart.ActionTypeDto.Down;
        case ActionType.Up:
          return FenviDor.Components.Parts.SwitchChangePart.ActionTypeDto.Up;
        case ActionType.None:
          return FenviDor.Components.Parts.SwitchChangePart.ActionTypeDto.None;
        // Reached only for a value outside the three named members, such as an integer cast to
        // ActionType. A member added to either enum without a case here makes its conversion
        // throw.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              actionType.GetType()?.ToString() +
              "." +
              actionType.ToString());
      }
    }
    public static ActionType FromDto(
        this FenviDor.Components.Parts.SwitchChangePart.ActionTypeDto
        actionTypeDto) {
      switch (actionTypeDto) {
        case FenviDor.Components.Parts.SwitchChangePart.ActionTypeDto.Down:
          return ActionType.Down;
        case FenviDor.Components.Parts.SwitchChangePart.ActionTypeDto.Up:
          return ActionType.Up;
        case FenviDor.Components.Parts.SwitchChangePart.ActionTypeDto.None:
          return ActionType.None;
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              actionTypeDto.GetType()?.ToString() +
              "." +
              actionTypeDto.ToString());
      }
    }
  }
}
