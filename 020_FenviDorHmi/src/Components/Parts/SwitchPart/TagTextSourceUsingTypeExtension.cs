/*
 * Converts the tag text source choice, TextLib, Tag or None, between the switch part's enum and
 * its DTO. It also converts in both directions between that enum and the shared TextUsingType of
 * the text components. Every method is a name-for-name switch over the same three members, so each
 * pair of methods inverts the other. For an undefined value, ToDto, ToUsingType and FromUsingType
 * throw InvalidEnumArgumentException, but FromDto throws InvalidCastException, so code catching
 * one of these types does not catch the other.
 */
using FenviDor.Hmi.Components.Text;
using System.ComponentModel;
namespace FenviDor.Hmi.Components.Parts.SwitchPart {
  public static class TagTextSourceUsingTypeExtension {
    public static FenviDor.Components.Parts.SwitchPart.TagTextSourceUsingTypeDto ToDto(
        this TagTextSourceUsingType tagTextSourceUsingType) {
      switch (tagTextSourceUsingType) {
        case TagTextSourceUsingType.TextLib:
          return FenviDor.Components.Parts.SwitchPart.TagTextSourceUsingTypeDto.TextLib;
        case TagTextSourceUsingType.Tag:
          return FenviDor.Components.Parts.SwitchPart.TagTextSourceUsingTypeDto.Tag;
        case TagTextSourceUsingType.None:
          return FenviDor.Components.Parts.SwitchPart.TagTextSourceUsingTypeDto.None;
        default:
          throw new System.ComponentModel.InvalidEnumArgumentException(
              "tagTextSourceUsingType",
              (int)tagTextSourceUsingType,
              typeof(TagTextSourceUsingType));
      }
    }
    public static TagTextSourceUsingType FromDto(
        this FenviDor.Components.Parts.SwitchPart.TagTextSourceUsingTypeDto
        tagTextSourceUsingTypeDto) {
      switch (tagTextSourceUsingTypeDto) {
        case FenviDor.Components.Parts.SwitchPart.TagTextSourceUsingTypeDto.TextLib:
          return TagTextSourceUsingType.TextLib;
        case FenviDor.Components.Parts.SwitchPart.TagTextSourceUsingTypeDto.Tag:
          return TagTextSourceUsingType.Tag;
        case FenviDor.Components.Parts.SwitchPart.TagTextSourceUsingTypeDto.None:
          return TagTextSourceUsingType.None;
        default:
          // The message here is the DTO type name, a dot, and the value, which prints as a number
          // when it names no member.
          throw new System.InvalidCastException(
              "unknown type:" +
              tagTextSourceUsingTypeDto.GetType()?.ToString() +
              "." +
              tagTextSourceUsingTypeDto.ToString());
      }
    }
    public static TextUsingType ToUsingType(
        this TagTextSourceUsingType tagTextSourceUsingType) {
      switch (tagTextSourceUsingType) {
        case TagTextSourceUsingType.TextLib:
          return TextUsingType.TextLib;
        case TagTextSourceUsingType.Tag:
          return TextUsingType.Tag;
        case TagTextSourceUsingType.None:
          return TextUsingType.None;
        default:
          throw new System.ComponentModel.InvalidEnumArgumentException(
              "tagTextSourceUsingType",
              (int)tagTextSourceUsingType,
              typeof(TagTextSourceUsingType));
      }
    }
    /// <summary>
    /// Inverse of ToUsingType: for example, TextUsingType.Tag gives TagTextSourceUsingType.Tag. A
    /// value cast from an integer that names no member throws with argument name "textUsingType".
    /// </summary>
    public static TagTextSourceUsingType FromUsingType(this TextUsingType textUsingType) {
      switch (textUsingType) {
        case TextUsingType.TextLib:
          return TagTextSourceUsingType.TextLib;
        case TextUsingType.Tag:
          return TagTextSourceUsingType.Tag;
        case TextUsingType.None:
          return TagTextSourceUsingType.None;
        default:
          throw new System.ComponentModel.InvalidEnumArgumentException(
              "textUsingType",
              (int)textUsingType,
              typeof(TextUsingType));
      }
    }
  }
}
