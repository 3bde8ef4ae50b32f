/*
 * Converts bar directions between BarClavateDirection and BarClavateDirectionDto in both
 * directions, matching eight members by name: the four straight ones, Up, Down, Left and Right,
 * and the four slanting ones. Because matching is by name, the two enums may number their members
 * differently. A value passed through ToDto and back through FromDto returns unchanged;
 * SlantingDownLeft, for example, stays SlantingDownLeft. Any unlisted value throws
 * InvalidCastException.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 长条状运动方向 扩展方法类
    /// </summary>
    public static class BarClavateDirectionExtension
    {
        public static BarClavateDirectionDto ToDto(this BarClavateDirection barClavateDirection)
        {
            switch (barClavateDirection)
            {
                case BarClavateDirection.Up:
                    return BarClavateDirectionDto.Up;
                case BarClavateDirection.Down:
                    return BarClavateDirectionDto.Down;
                case BarClavateDirection.Left:
                    return BarClavateDirectionDto.Left;
                case BarClavateDirection.Right:
                    return BarClavateDirectionDto.Right;
                // Each slanting case is matched on its full name, so SlantingUpRight and
                // SlantingUpLeft stay distinct. Swapping two of these returns would silently
                // exchange the two values on every conversion.
                case BarClavateDirection.SlantingUpRight:
                    return BarClavateDirectionDto.SlantingUpRight;
                case BarClavateDirection.SlantingUpLeft:
                    return BarClavateDirectionDto.SlantingUpLeft;
                case BarClavateDirection.SlantingDownRight:
                    return BarClavateDirectionDto.SlantingDownRight;
                case BarClavateDirection.SlantingDownLeft:
                    return BarClavateDirectionDto.SlantingDownLeft;
                default:
                    // The message joins "unknown type:", the full enum type name, a dot and the
                    // value, which prints as a number when no member matches.
                    throw new System.InvalidCastException("unknown type:" + barClavateDirection.GetType() + "." +
                                                          barClavateDirection);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto with the same eight cases. An unmatched BarClavateDirectionDto throws
        /// instead of falling back to Up.
        /// </summary>
        public static BarClavateDirection FromDto(this BarClavateDirectionDto barClavateDirectionDto)
        {
            switch (barClavateDirectionDto)
            {
                case BarClavateDirectionDto.Up:
                    return BarClavateDirection.Up;
                case BarClavateDirectionDto.Down:
                    return BarClavateDirection.Down;
                case BarClavateDirectionDto.Left:
                    return BarClavateDirection.Left;
                case BarClavateDirectionDto.Right:
                    return BarClavateDirection.Right;
                case BarClavateDirectionDto.SlantingUpRight:
                    return BarClavateDirection.SlantingUpRight;
                case BarClavateDirectionDto.SlantingUpLeft:
                    return BarClavateDirection.SlantingUpLeft;
                case BarClavateDirectionDto.SlantingDownRight:
                    return BarClavateDirection.SlantingDownRight;
                case BarClavateDirectionDto.SlantingDownLeft:
                    return BarClavateDirection.SlantingDownLeft;
                default:
                    throw new System.InvalidCastException("unknown type:" + barClavateDirectionDto.GetType() + "." +
                                                          barClavateDirectionDto);
            } // switch
        }
    }
}
