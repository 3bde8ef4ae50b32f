/*
 * Converts the word-function loop direction, None, ForwardLoop or ReverseLoop, between the HMI
 * enum and LoopDirectionTypeDto, which comes from the SwitchNew namespace imported above. Each
 * method is a name-for-name switch, and the two invert each other for these three members.
 */
using System;
using FenviDor.Components.Parts.SwitchNew;
namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun {
  public static class LoopDirectionTypeExtension {
    public static LoopDirectionTypeDto ToDto(this LoopDirectionType loopDirectionType) {
      switch (loopDirectionType) {
        case LoopDirectionType.None:
          return LoopDirectionTypeDto.None;
        case LoopDirectionType.ForwardLoop:
          return LoopDirectionTypeDto.ForwardLoop;
        case LoopDirectionType.ReverseLoop:
          return LoopDirectionTypeDto.ReverseLoop;
        default:
          // Thrown for any value outside the three cases. The message is the enum's type name, a
          // dot, and the value, which prints as a number when it names no member.
          throw new InvalidCastException(
              "unknown type:" +
              loopDirectionType.GetType().ToString() +
              "." +
              loopDirectionType.ToString());
      }
    }
    public static LoopDirectionType FromDto(
        this LoopDirectionTypeDto loopDirectionTypeDto) {
      switch (loopDirectionTypeDto) {
        case LoopDirectionTypeDto.None:
          return LoopDirectionType.None;
        case LoopDirectionTypeDto.ForwardLoop:
          return LoopDirectionType.ForwardLoop;
        case LoopDirectionTypeDto.ReverseLoop:
          return LoopDirectionType.ReverseLoop;
        default:
          throw new InvalidCastException(
              "unknown type:" +
              loopDirectionTypeDto.GetType().ToString() +
              "." +
              loopDirectionTypeDto.ToString());
      }
    }
  }
}
