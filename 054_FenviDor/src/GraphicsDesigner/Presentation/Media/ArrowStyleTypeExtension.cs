/*
 * Converts arrow styles between ArrowStyleType and ArrowStyleTypeDto, with one switch for each
 * direction. Both switches match members by name, so the numeric values of the two enums need not
 * agree, which a plain cast would not allow. ToDto and FromDto list the same eighteen members, so
 * a round trip returns the value it started with: SolidBoth becomes ArrowStyleTypeDto.SolidBoth,
 * and FromDto turns that back into SolidBoth. A value that either switch does not list throws
 * InvalidCastException instead of being passed on.
 */
using FenviDor.GraphicsDesigner;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// 箭头样式 扩展方法类
    /// </summary>
    public static class ArrowStyleTypeExtension
    {
        /// <summary>
        /// Maps each drawing arrow style to its stored member, one to one. Any value outside the
        /// listed ones throws InvalidCastException. That includes a number cast into the enum. Add a
        /// case here whenever a member is added.
        /// </summary>
        public static ArrowStyleTypeDto ToDto(this ArrowStyleType arrowStyleType)
        {
            // Each case returns at once, so there is no fall-through and the order of the cases
            // has no effect on the result.
            switch (arrowStyleType)
            {
                case ArrowStyleType.CommonLeft:
                    return ArrowStyleTypeDto.CommonLeft;
                case ArrowStyleType.CommonRight:
                    return ArrowStyleTypeDto.CommonRight;
                case ArrowStyleType.CommonBoth:
                    return ArrowStyleTypeDto.CommonBoth;
                case ArrowStyleType.SolidLeft:
                    return ArrowStyleTypeDto.SolidLeft;
                case ArrowStyleType.SolidRight:
                    return ArrowStyleTypeDto.SolidRight;
                case ArrowStyleType.SolidBoth:
                    return ArrowStyleTypeDto.SolidBoth;
                case ArrowStyleType.FirstArrow:
                    return ArrowStyleTypeDto.FirstArrow;
                case ArrowStyleType.LastArrow:
                    return ArrowStyleTypeDto.LastArrow;
                case ArrowStyleType.BothArrow:
                    return ArrowStyleTypeDto.BothArrow;
                case ArrowStyleType.FirstOpenArrow:
                    return ArrowStyleTypeDto.FirstOpenArrow;
                case ArrowStyleType.LastOpenArrow:
                    return ArrowStyleTypeDto.LastOpenArrow;
                case ArrowStyleType.BothOpenArrow:
                    return ArrowStyleTypeDto.BothOpenArrow;
                // The compass-named members follow the arrow members and are matched the same way.
                // Any member not named in a case here lands in default and throws.
                case ArrowStyleType.North:
                    return ArrowStyleTypeDto.North;
                case ArrowStyleType.South:
                    return ArrowStyleTypeDto.South;
                case ArrowStyleType.East:
                    return ArrowStyleTypeDto.East;
                case ArrowStyleType.West:
                    return ArrowStyleTypeDto.West;
                case ArrowStyleType.NorthWest:
                    return ArrowStyleTypeDto.NorthWest;
                case ArrowStyleType.SouthWest:
                    return ArrowStyleTypeDto.SouthWest;
                default:
                    // The message joins "unknown type:", the enum's full type name, a dot and the
                    // value's text. For a number such as 99 cast into the enum, the text is the
                    // digits, so the message ends in ".99".
                    throw new System.InvalidCastException("unknown type:" + arrowStyleType.GetType() + "." + arrowStyleType);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto with the same eighteen cases. A Dto value that is not one of these, for
        /// example a number with no matching member, throws rather than defaulting to some arrow
        /// style.
        /// </summary>
        public static ArrowStyleType FromDto(this ArrowStyleTypeDto arrowStyleTypeDto)
        {
            switch (arrowStyleTypeDto)
            {
                case ArrowStyleTypeDto.CommonLeft:
                    return ArrowStyleType.CommonLeft;
                case ArrowStyleTypeDto.CommonRight:
                    return ArrowStyleType.CommonRight;
                case ArrowStyleTypeDto.CommonBoth:
                    return ArrowStyleType.CommonBoth;
                case ArrowStyleTypeDto.SolidLeft:
                    return ArrowStyleType.SolidLeft;
                case ArrowStyleTypeDto.SolidRight:
                    return ArrowStyleType.SolidRight;
                case ArrowStyleTypeDto.SolidBoth:
                    return ArrowStyleType.SolidBoth;
                case ArrowStyleTypeDto.FirstArrow:
                    return ArrowStyleType.FirstArrow;
                case ArrowStyleTypeDto.LastArrow:
                    return ArrowStyleType.LastArrow;
                case ArrowStyleTypeDto.BothArrow:
                    return ArrowStyleType.BothArrow;
                case ArrowStyleTypeDto.FirstOpenArrow:
                    return ArrowStyleType.FirstOpenArrow;
                case ArrowStyleTypeDto.LastOpenArrow:
                    return ArrowStyleType.LastOpenArrow;
                case ArrowStyleTypeDto.BothOpenArrow:
                    return ArrowStyleType.BothOpenArrow;
                case ArrowStyleTypeDto.North:
                    return ArrowStyleType.North;
                case ArrowStyleTypeDto.South:
                    return ArrowStyleType.South;
                case ArrowStyleTypeDto.East:
                    return ArrowStyleType.East;
                case ArrowStyleTypeDto.West:
                    return ArrowStyleType.West;
                case ArrowStyleTypeDto.NorthWest:
                    return ArrowStyleType.NorthWest;
                case ArrowStyleTypeDto.SouthWest:
                    return ArrowStyleType.SouthWest;
                default:
                    // The message has the same shape as in ToDto, but it names ArrowStyleTypeDto,
                    // which shows which direction of the conversion failed.
                    throw new System.InvalidCastException("unknown type:" + arrowStyleTypeDto.GetType() + "." + arrowStyleTypeDto);
            } // switch
        }
    }
}
