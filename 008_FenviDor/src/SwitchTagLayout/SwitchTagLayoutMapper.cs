/*
 * Turns a switch part's tag placement model into a BorderOptions value. The model's horizontal and
 * vertical position objects are read through interface casts. Their alignment enums become bit
 * flags OR-ed into one field, and their margins are converted to ushort fields. A model or
 * position object that lacks the expected interface fails with an InvalidCastException at the
 * cast.
 */
using System;
using System.Linq;
using SwitchTagLayout;

namespace SwitchTagLayout {
  internal static class SwitchTagLayoutMapper {
    /// <summary>
    /// Starts from a new BorderOptions, so the OR-ed flags add to whatever the constructor sets;
    /// for example, horizontal Center with vertical Bottom adds 256 | 8192 = 8448.
    /// </summary>
    public static BorderOptions BuildTagLayout(this object model) {
      BorderOptions options = new BorderOptions();

      FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType horizontalAlignment =
        GetTagHorizontalAlignment(GetTagHorizontalPosition(model));
      // Left adds no bits, so only Center and Right set horizontal flags. Any enum value outside
      // the three cases throws, with the value's name appended to the message.
      switch (horizontalAlignment) {
        case FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Left:
          options.O9r0LmtZD1 |= 0u;
          break;
        case FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Center:
          options.O9r0LmtZD1 |= 256u;
          break;
        case FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Right:
          options.O9r0LmtZD1 |= 512u;
          break;
        default:
          throw new InvalidOperationException((string) ConcatStrings("标签水平位置异常:", horizontalAlignment.ToString()));
      }

      FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType verticalAlignment =
        GetTagVerticalAlignment(GetTagVerticalPosition(model));
      // Vertical flags use different bits from the horizontal ones, so both combine in the same
      // field without overlap.
      switch (verticalAlignment) {
        case FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Top:
          options.O9r0LmtZD1 |= 0u;
          break;
        case FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Center:
          options.O9r0LmtZD1 |= 4096u;
          break;
        case FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Bottom:
          options.O9r0LmtZD1 |= 8192u;
          break;
        default:
          throw new InvalidOperationException((string) ConcatStrings("标签垂直位置异常:", verticalAlignment.ToString()));
      }

      // The position objects are fetched again here instead of reused. A margin that fails
      // conversion throws after the flags are set but before options is returned.
      options.J4Z0d9I92F = ToUShort(GetHorizontalMargin(GetTagHorizontalPosition(model)));
      options.rxm0H0SRoD = ToUShort(GetVerticalMargin(GetTagVerticalPosition(model)));
      return options;
    }

    /// <summary>
    /// Returns the result of the static factory on BorderOptions, while BuildTagLayout uses the
    /// constructor.
    /// </summary>
    public static BorderOptions CreateTagLayout() {
      return (BorderOptions) CreateLayoutInstance();
    }

    internal static object GetTagHorizontalPosition(object model) {
      return (object) ((FenviDor.Hmi.Components.Parts.SwitchPart.ITagLanguageTextModel) model).TagHorizontalPosition;
    }

    internal static FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType 
    GetTagHorizontalAlignment(object position)
    {
      return ((FenviDor.Hmi.Components.Parts.SwitchPart.ITagHorizontalPositionModel) position).TagHorizontalAlignmentType;
    }

    internal static object ConcatStrings(object first, object second) {
      return (object) string.Concat((string) first, (string) second);
    }

    internal static object GetTagVerticalPosition(object model) {
      return (object) ((FenviDor.Hmi.Components.Parts.SwitchPart.ITagLanguageTextModel) model).TagVerticalPosition;
    }

    internal static FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType 
    GetTagVerticalAlignment(object position)
    {
      return ((FenviDor.Hmi.Components.Parts.SwitchPart.ITagVerticalPositionModel) position).TagVerticalAlignmentType;
    }

    internal static double GetHorizontalMargin(object position) {
      return ((FenviDor.Hmi.Components.Parts.SwitchPart.ITagHorizontalPositionModel) position).Margin;
    }

    /// <summary>
    /// Convert.ToUInt16 rounds to the nearest integer with ties to even (2.5 gives 2, 3.5 gives 4).
    /// It throws OverflowException for values that round outside 0 to 65535.
    /// </summary>
    internal static ushort ToUShort(double value) {
      return Convert.ToUInt16(value);
    }

    internal static double GetVerticalMargin(object position) {
      return ((FenviDor.Hmi.Components.Parts.SwitchPart.ITagVerticalPositionModel) position).Margin;
    }

    internal static object CreateLayoutInstance()
    {
      return (object) BorderOptions.d7407PexZX();
    }
  }
}
