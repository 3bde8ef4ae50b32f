/*
 * Converts the vertical alignment of a switch part's tag to and from its DTO, and from WPF's
 * System.Windows.VerticalAlignment. Each method is a switch over Top, Center and Bottom, matched
 * by name. Any other value throws InvalidCastException whose message gives the type name and the
 * value. This class has no conversion back to the WPF type.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart {
  public static class TagVerticalAlignmentTypeExtension {
    public static FenviDor.Components.Parts.SwitchPart.
        TagVerticalAlignmentTypeDto ToDto(
        this TagVerticalAlignmentType tagVerticalAlignmentType) {
      switch (tagVerticalAlignmentType) {
        case TagVerticalAlignmentType.Top:
          return FenviDor.Components.Parts.SwitchPart.TagVerticalAlignmentTypeDto.
              Top;
        case TagVerticalAlignmentType.Center:
          return FenviDor.Components.Parts.SwitchPart.TagVerticalAlignmentTypeDto.
              Center;
        case TagVerticalAlignmentType.Bottom:
          return FenviDor.Components.Parts.SwitchPart.TagVerticalAlignmentTypeDto.
              Bottom;
        // Reached for any value outside Top, Center and Bottom, such as an integer cast to the
        // enum. A member added to the enum without a case here also lands here.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              tagVerticalAlignmentType.GetType()?.ToString() +
              "." +
              tagVerticalAlignmentType.ToString());
      }
    }
    public static TagVerticalAlignmentType FromDto(
        this FenviDor.Components.Parts.SwitchPart.TagVerticalAlignmentTypeDto
        tagVerticalAlignmentTypeDto) {
      switch (tagVerticalAlignmentTypeDto) {
        case FenviDor.Components.Parts.SwitchPart.TagVerticalAlignmentTypeDto.Top:
          return TagVerticalAlignmentType.Top;
        case FenviDor.Components.Parts.SwitchPart.TagVerticalAlignmentTypeDto.Center:
          return TagVerticalAlignmentType.Center;
        case FenviDor.Components.Parts.SwitchPart.TagVerticalAlignmentTypeDto.Bottom:
          return TagVerticalAlignmentType.Bottom;
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              tagVerticalAlignmentTypeDto.GetType()?.ToString() +
              "." +
              tagVerticalAlignmentTypeDto.ToString());
      }
    }
    /// <summary>
    /// WPF's Stretch vertical alignment has no case here, so passing it throws; only Top, Center
    /// and Bottom convert.
    /// </summary>
    public static TagVerticalAlignmentType FromVerticalAlignment(
        this System.Windows.VerticalAlignment verticalAlignment) {
      switch (verticalAlignment) {
        case System.Windows.VerticalAlignment.Top:
          return TagVerticalAlignmentType.Top;
        case System.Windows.VerticalAlignment.Center:
          return TagVerticalAlignmentType.Center;
        case System.Windows.VerticalAlignment.Bottom:
          return TagVerticalAlignmentType.Bottom;
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              verticalAlignment.GetType()?.ToString() +
              "." +
              verticalAlignment.ToString());
      }
    }
  }
}
