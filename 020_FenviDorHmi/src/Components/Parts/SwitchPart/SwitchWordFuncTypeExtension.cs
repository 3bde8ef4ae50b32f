/*
 * Converts a switch part's word function between the HMI enum and the DTO enum, in both
 * directions. Each of the twelve members, from Add and Subtract through AssignPlus and
 * AssignMinus, is matched by name. The numeric values of the two enums therefore need not line up,
 * and ToDto followed by FromDto returns the original value. Anything not matched, such as an
 * integer cast to either enum, falls to the default branch and throws InvalidCastException naming
 * the enum type and the value.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart {
  public static class SwitchWordFuncTypeExtension {
    /// <summary>
    /// Returns the DTO member of the same name. This case list must stay in step with FromDto
    /// below: a member present in one switch but missing from the other breaks the round trip for
    /// that member.
    /// </summary>
    public static FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto ToDto(
        this SwitchWordFuncType switchWordFuncType) {
      switch (switchWordFuncType) {
        case SwitchWordFuncType.Add:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Add;
        case SwitchWordFuncType.Subtract:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Subtract;
        case SwitchWordFuncType.Increase:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Increase;
        case SwitchWordFuncType.Decrease:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Decrease;
        case SwitchWordFuncType.Constant:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Constant;
        case SwitchWordFuncType.ASCII:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.ASCII;
        case SwitchWordFuncType.Bitwise:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Bitwise;
        case SwitchWordFuncType.Logic:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Logic;
        case SwitchWordFuncType.AddrCompare:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.AddrCompare;
        case SwitchWordFuncType.BitScale:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.BitScale;
        case SwitchWordFuncType.AssignPlus:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.AssignPlus;
        case SwitchWordFuncType.AssignMinus:
          return FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.AssignMinus;
        // A value cast from an integer that names no member prints as that integer. The message
        // takes the form "unknown type:" plus the full type name, ".", and the number.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchWordFuncType.GetType()?.ToString() +
              "." +
              switchWordFuncType.ToString());
      }
    }
    /// <summary>
    /// Mirror of ToDto: each DTO member returns the HMI member of the same name. A DTO carrying a
    /// word function not listed here throws rather than falling back to a default.
    /// </summary>
    public static SwitchWordFuncType FromDto(
        this FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto
        switchWordFuncTypeDto) {
      switch (switchWordFuncTypeDto) {
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Add:
          return SwitchWordFuncType.Add;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Subtract:
          return SwitchWordFuncType.Subtract;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Increase:
          return SwitchWordFuncType.Increase;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Decrease:
          return SwitchWordFuncType.Decrease;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Constant:
          return SwitchWordFuncType.Constant;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.ASCII:
          return SwitchWordFuncType.ASCII;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Bitwise:
          return SwitchWordFuncType.Bitwise;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.Logic:
          return SwitchWordFuncType.Logic;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.AddrCompare:
          return SwitchWordFuncType.AddrCompare;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.BitScale:
          return SwitchWordFuncType.BitScale;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.AssignPlus:
          return SwitchWordFuncType.AssignPlus;
        case FenviDor.Components.Parts.SwitchPart.SwitchWordFuncTypeDto.AssignMinus:
          return SwitchWordFuncType.AssignMinus;
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              switchWordFuncTypeDto.GetType()?.ToString() +
              "." +
              switchWordFuncTypeDto.ToString());
      }
    }
  }
}
