/*
 * Converts the switch-change text source choice, TextLib, Tag or None, in three ways: to its DTO,
 * back from its DTO, and to the shared TextUsingType of the text components. All three are
 * name-for-name switches, so the numeric values of the enums play no part in the result. Undefined
 * values throw InvalidEnumArgumentException, which records the parameter name, the value cast to
 * int and the enum type, rather than a composed message.
 */
using FenviDor.Hmi.Components.Text;
using System.ComponentModel;
namespace FenviDor.Hmi.Components.Parts.SwitchChangePart {
  public static class SwitchChangeTextSourceUsingTypeExtension {
    public static FenviDor.Components.Parts.SwitchChangePart.
        SwitchChangeTextSourceUsingTypeDto ToDto(
        this SwitchChangeTextSourceUsingType switchChangeTextSourceUsingType) {

      switch (switchChangeTextSourceUsingType) {
        case SwitchChangeTextSourceUsingType.TextLib:
          return FenviDor.Components.Parts.SwitchChangePart.
              SwitchChangeTextSourceUsingTypeDto.TextLib;
        case SwitchChangeTextSourceUsingType.Tag:
          return FenviDor.Components.Parts.SwitchChangePart.
              SwitchChangeTextSourceUsingTypeDto.Tag;
        case SwitchChangeTextSourceUsingType.None:
          return FenviDor.Components.Parts.SwitchChangePart.
              SwitchChangeTextSourceUsingTypeDto.None;
        default:
          // For example, a value cast from an integer that names no member throws with argument
          // name "switchChangeTextSourceUsingType", that integer as the value, and the HMI enum
          // type.
          throw new System.ComponentModel.InvalidEnumArgumentException(
              "switchChangeTextSourceUsingType",
              (int)switchChangeTextSourceUsingType,
              typeof(SwitchChangeTextSourceUsingType));
      }
    }
    public static SwitchChangeTextSourceUsingType FromDto(
        this FenviDor.Components.Parts.SwitchChangePart.
        SwitchChangeTextSourceUsingTypeDto switchChangeTextSourceUsingTypeDto) {
      switch (switchChangeTextSourceUsingTypeDto) {
        case FenviDor.Components.Parts.SwitchChangePart.
            SwitchChangeTextSourceUsingTypeDto.TextLib:
          return SwitchChangeTextSourceUsingType.TextLib;
        case FenviDor.Components.Parts.SwitchChangePart.
            SwitchChangeTextSourceUsingTypeDto.Tag:
          return SwitchChangeTextSourceUsingType.Tag;
        case FenviDor.Components.Parts.SwitchChangePart.
            SwitchChangeTextSourceUsingTypeDto.None:
          return SwitchChangeTextSourceUsingType.None;
        default:
          // Here the reported type is the DTO enum, since that is the input being rejected.
          throw new System.ComponentModel.InvalidEnumArgumentException(
              "switchChangeTextSourceUsingTypeDto",
              (int)switchChangeTextSourceUsingTypeDto,
              typeof(
                  FenviDor.Components.Parts.SwitchChangePart.
                  SwitchChangeTextSourceUsingTypeDto));
      }
    }
    /// <summary>
    /// Unlike ToDto, this targets TextUsingType, not a DTO. This class has no reverse method, so
    /// going from TextUsingType back needs a mapping elsewhere.
    /// </summary>
    public static TextUsingType TextSourceUsingTypeConverter(
        this SwitchChangeTextSourceUsingType textSourceUsingType) {
      switch (textSourceUsingType) {
        case SwitchChangeTextSourceUsingType.TextLib:
          return TextUsingType.TextLib;
        case SwitchChangeTextSourceUsingType.Tag:
          return TextUsingType.Tag;
        case SwitchChangeTextSourceUsingType.None:
          return TextUsingType.None;
        default:
          throw new System.ComponentModel.InvalidEnumArgumentException(
              "textSourceUsingType",
              (int)textSourceUsingType,
              typeof(SwitchChangeTextSourceUsingType));
      }
    }
  }
}
