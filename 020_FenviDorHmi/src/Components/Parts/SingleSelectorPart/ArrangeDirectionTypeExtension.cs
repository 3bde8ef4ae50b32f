/*
 * Converts the single-selector arrange direction between the HMI enum and its DTO enum, in both
 * directions. Each method matches members by name in a switch, so the numeric values of the two
 * enums need not agree. ToDto and FromDto invert each other for FromUpToDown and FromLeftToRight.
 * Any other value, such as an integer cast to the enum, reaches the default branch and throws
 * InvalidCastException.
 */
namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart {
  public static class ArrangeDirectionTypeExtension {
    public static FenviDor.Components.Parts.SingleSelectorPart.
        ArrangeDirectionTypeDto ToDto(
        this ArrangeDirectionType arrangeDirectionType) {
      switch (arrangeDirectionType) {
        case ArrangeDirectionType.FromUpToDown:
          return FenviDor.Components.Parts.SingleSelectorPart.
              ArrangeDirectionTypeDto.FromUpToDown;
        case ArrangeDirectionType.FromLeftToRight:
          return FenviDor.Components.Parts.SingleSelectorPart.
              ArrangeDirectionTypeDto.FromLeftToRight;
        default:
          // The message joins the enum's full type name and the value. A value that names no
          // member prints as its number after the dot.
          throw new System.InvalidCastException(
              "unknown type:" +
              arrangeDirectionType.GetType()?.ToString() +
              "." +
              arrangeDirectionType.ToString());
      }
    }
    public static ArrangeDirectionType FromDto(
        this FenviDor.Components.Parts.SingleSelectorPart.
        ArrangeDirectionTypeDto arrangeDirectionTypeDto) {
      switch (arrangeDirectionTypeDto) {
        case FenviDor.Components.Parts.SingleSelectorPart.ArrangeDirectionTypeDto.
            FromUpToDown:
          return ArrangeDirectionType.FromUpToDown;
        case FenviDor.Components.Parts.SingleSelectorPart.ArrangeDirectionTypeDto.
            FromLeftToRight:
          return ArrangeDirectionType.FromLeftToRight;
        default:
          // Here the reported type is the DTO enum, since that is the input being rejected.
          throw new System.InvalidCastException(
              "unknown type:" +
              arrangeDirectionTypeDto.GetType()?.ToString() +
              "." +
              arrangeDirectionTypeDto.ToString());
      }
    }
  }
}
