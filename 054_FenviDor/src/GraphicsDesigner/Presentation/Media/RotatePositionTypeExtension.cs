/*
 * Converts rotation positions between RotatePositionType and RotatePositionTypeDto, matching the
 * nine anchor positions and None by name in both directions. Because matching is by name, the
 * numeric values of the two enums may differ without harm. Both switches hold the same ten cases,
 * so a value passed through ToDto and then FromDto comes back unchanged; LeftBottom, for example,
 * stays LeftBottom. Any other value throws InvalidCastException naming the enum type and the
 * value.
 */
using FenviDor.GraphicsDesigner;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// 翻转位置类型 扩展方法类
    /// </summary>
    public static class RotatePositionTypeExtension
    {
        public static RotatePositionTypeDto ToDto(this RotatePositionType rotatePositionType)
        {
            switch (rotatePositionType)
            {
                case RotatePositionType.Center:
                    return RotatePositionTypeDto.Center;
                case RotatePositionType.CenterTop:
                    return RotatePositionTypeDto.CenterTop;
                case RotatePositionType.CenterBottom:
                    return RotatePositionTypeDto.CenterBottom;
                case RotatePositionType.LeftTop:
                    return RotatePositionTypeDto.LeftTop;
                case RotatePositionType.LeftCenter:
                    return RotatePositionTypeDto.LeftCenter;
                case RotatePositionType.LeftBottom:
                    return RotatePositionTypeDto.LeftBottom;
                case RotatePositionType.RightTop:
                    return RotatePositionTypeDto.RightTop;
                case RotatePositionType.RightCenter:
                    return RotatePositionTypeDto.RightCenter;
                case RotatePositionType.RightBottom:
                    return RotatePositionTypeDto.RightBottom;
                // None has its own case, so it converts like a position instead of throwing
                // through default.
                case RotatePositionType.None:
                    return RotatePositionTypeDto.None;
                default:
                    // A number cast into the enum that matches no member ends up here. Its message
                    // ends in the number itself, for example ".42".
                    throw new System.InvalidCastException("unknown type:" + rotatePositionType.GetType() + "." + rotatePositionType);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto. An unlisted RotatePositionTypeDto throws rather than falling back to
        /// Center or None.
        /// </summary>
        public static RotatePositionType FromDto(this RotatePositionTypeDto rotatePositionTypeDto)
        {
            switch (rotatePositionTypeDto)
            {
                case RotatePositionTypeDto.Center:
                    return RotatePositionType.Center;
                case RotatePositionTypeDto.CenterTop:
                    return RotatePositionType.CenterTop;
                case RotatePositionTypeDto.CenterBottom:
                    return RotatePositionType.CenterBottom;
                case RotatePositionTypeDto.LeftTop:
                    return RotatePositionType.LeftTop;
                case RotatePositionTypeDto.LeftCenter:
                    return RotatePositionType.LeftCenter;
                case RotatePositionTypeDto.LeftBottom:
                    return RotatePositionType.LeftBottom;
                case RotatePositionTypeDto.RightTop:
                    return RotatePositionType.RightTop;
                case RotatePositionTypeDto.RightCenter:
                    return RotatePositionType.RightCenter;
                case RotatePositionTypeDto.RightBottom:
                    return RotatePositionType.RightBottom;
                case RotatePositionTypeDto.None:
                    return RotatePositionType.None;
                default:
                    // This message names RotatePositionTypeDto, which sets a failure here apart
                    // from a failure in ToDto.
                    throw new System.InvalidCastException("unknown type:" + rotatePositionTypeDto.GetType() + "." + rotatePositionTypeDto);
            } // switch
        }
    }
}
