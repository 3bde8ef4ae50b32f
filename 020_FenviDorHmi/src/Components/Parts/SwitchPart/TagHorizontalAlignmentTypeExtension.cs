/*
 * Converts the alignment of a switch part's tag among three enums: to and from its DTO, and from
 * WPF's System.Windows.HorizontalAlignment. Each method is a switch over Left, Center and Right,
 * matched by name. Anything else throws InvalidCastException with the type name and the value in
 * the message. This class has no conversion back to the WPF type.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart {
  public static class TagHorizontalAlignmentTypeExtension {
    public static FenviDor.Components.Parts.SwitchPart.
    TagHorizontalAlignmentTypeDto ToDto(
        this TagHorizontalAlignmentType tagHorizontalAlignmentType) {
      switch (tagHorizontalAlignmentType) {
        case TagHorizontalAlignmentType.Left:
          return FenviDor.Components.Parts.SwitchPart.
              TagHorizontalAlignmentTypeDto.Left;
        case TagHorizontalAlignmentType.Center:
          return FenviDor.Components.Parts.SwitchPart.
              TagHorizontalAlignmentTypeDto.Center;
        case TagHorizontalAlignmentType.Right:
          return FenviDor.Components.Parts.SwitchPart.
              TagHorizontalAlignmentTypeDto.Right;
        // Reached for any value outside Left, Center and Right, such as an integer cast to the
        // enum.
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              tagHorizontalAlignmentType.GetType()?.ToString() +
              "." +
              tagHorizontalAlignmentType.ToString());
      }
    }
    public static TagHorizontalAlignmentType FromDto(
        this FenviDor.Components.Parts.SwitchPart.TagHorizontalAlignmentTypeDto
        tagHorizontalAlignmentTypeDto) {
      switch (tagHorizontalAlignmentTypeDto) {
        case FenviDor.Components.Parts.SwitchPart.TagHorizontalAlignmentTypeDto.Left:
          return TagHorizontalAlignmentType.Left;
        case FenviDor.Components.Parts.SwitchPart.TagHorizontalAlignmentTypeDto.Center:
          return TagHorizontalAlignmentType.Center;
        case FenviDor.Components.Parts.SwitchPart.TagHorizontalAlignmentTypeDto.Right:
          return TagHorizontalAlignmentType.Right;
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              tagHorizontalAlignmentTypeDto.GetType()?.ToString() +
              "." +
              tagHorizontalAlignmentTypeDto.ToString());
      }
    }
    /// <summary>
    /// Only Left, Center and Right have cases, so WPF's Stretch alignment reaches the default
    /// branch and throws. Callers reading alignment from a WPF element must handle or avoid
    /// Stretch.
    /// </summary>
    public static TagHorizontalAlignmentType FromHorizontalAlignment(
        this System.Windows.HorizontalAlignment horizontalAlignment) {
      switch (horizontalAlignment) {
        case System.Windows.HorizontalAlignment.Left:
          return TagHorizontalAlignmentType.Left;
        case System.Windows.HorizontalAlignment.Center:
          return TagHorizontalAlignmentType.Center;
        case System.Windows.HorizontalAlignment.Right:
          return TagHorizontalAlignmentType.Right;
        default:
          throw new System.InvalidCastException(
              "unknown type:" +
              horizontalAlignment.GetType()?.ToString() +
              "." +
              horizontalAlignment.ToString());
      }
    }
  }
}
