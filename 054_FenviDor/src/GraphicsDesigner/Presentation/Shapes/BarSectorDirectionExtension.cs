/*
 * Converts sector directions between BarSectorDirection and BarSectorDirectionDto, matching
 * Clockwise, Anticlockwise, NpToSp and SpToNp by name in both directions. Both switches hold the
 * same four cases, so ToDto followed by FromDto returns the starting value. Any other value, such
 * as a number cast into the enum, throws InvalidCastException naming the enum type and the value.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 扇形运动方向 扩展方法类
    /// </summary>
    public static class BarSectorDirectionExtension
    {
        public static BarSectorDirectionDto ToDto(this BarSectorDirection barSectorDirection)
        {
            switch (barSectorDirection)
            {
                case BarSectorDirection.Clockwise:
                    return BarSectorDirectionDto.Clockwise;
                case BarSectorDirection.Anticlockwise:
                    return BarSectorDirectionDto.Anticlockwise;
                case BarSectorDirection.NpToSp:
                    return BarSectorDirectionDto.NpToSp;
                case BarSectorDirection.SpToNp:
                    return BarSectorDirectionDto.SpToNp;
                default:
                    // The message ends with the value's text, which is a bare number for a value
                    // that has no member.
                    throw new System.InvalidCastException("unknown type:" + barSectorDirection.GetType() + "." +
                                                          barSectorDirection);
            }
        }

        /// <summary>
        /// Inverse of ToDto: for example, BarSectorDirectionDto.SpToNp returns
        /// BarSectorDirection.SpToNp, and an unmatched value throws instead of defaulting to
        /// Clockwise.
        /// </summary>
        public static BarSectorDirection FromDto(this BarSectorDirectionDto barSectorDirectionDto)
        {
            switch (barSectorDirectionDto)
            {
                case BarSectorDirectionDto.Clockwise:
                    return BarSectorDirection.Clockwise;
                case BarSectorDirectionDto.Anticlockwise:
                    return BarSectorDirection.Anticlockwise;
                case BarSectorDirectionDto.NpToSp:
                    return BarSectorDirection.NpToSp;
                case BarSectorDirectionDto.SpToNp:
                    return BarSectorDirection.SpToNp;
                default:
                    throw new System.InvalidCastException("unknown type:" + barSectorDirectionDto.GetType() + "." +
                                                          barSectorDirectionDto);
            }
        }
    }
}
