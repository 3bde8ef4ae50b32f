/*
 * Maps the switch-change kind, Bit or Word, between the HMI enum and its DTO by member name, in
 * both directions. Any value that is not one of these two throws InvalidEnumArgumentException with
 * the argument name, the value as int and the enum type.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchChangePart {
  public static class SwitchChangeTypeExtension {
    public static FenviDor.Components.Parts.SwitchChangePart.SwitchChangeTypeDto
        ToDto(this SwitchChangeType switchChangeType) {
      switch (switchChangeType) {
        case SwitchChangeType.Bit:
          return FenviDor.Components.Parts.SwitchChangePart.SwitchChangeTypeDto.Bit;
        case SwitchChangeType.Word:
          return FenviDor.Components.Parts.SwitchChangePart.SwitchChangeTypeDto.Word;
        default:
          throw new System.ComponentModel.InvalidEnumArgumentException(
              "switchChangeType",
              (int)switchChangeType,
              typeof(SwitchChangeType));
      }
    }
    public static SwitchChangeType FromDto(
        this FenviDor.Components.Parts.SwitchChangePart.SwitchChangeTypeDto
        switchChangeTypeDto) {
      // Word maps to Word and Bit to Bit whatever the enums' underlying numbers, so reordering
      // either enum does not change the result.
      switch (switchChangeTypeDto) {
        case FenviDor.Components.Parts.SwitchChangePart.SwitchChangeTypeDto.Bit:
          return SwitchChangeType.Bit;
        case FenviDor.Components.Parts.SwitchChangePart.SwitchChangeTypeDto.Word:
          return SwitchChangeType.Word;
        default:
          throw new System.ComponentModel.InvalidEnumArgumentException(
              "switchChangeTypeDto",
              (int)switchChangeTypeDto,
              typeof(
                  FenviDor.Components.Parts.SwitchChangePart.SwitchChangeTypeDto));
      }
    }
  }
}
