/*
 * Converts text orientations between FontOrientation and FontOrientationDto, matching only
 * LeftToRight and TopToBottom by name in both directions. Any other value, such as a number cast
 * into the enum, throws InvalidCastException naming the enum type and the value.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 文本方向 扩展方法类
    /// </summary>
    public static class FontOrientationExtension
    {
        public static FontOrientationDto ToDto(this FontOrientation fontOrientation)
        {
            switch (fontOrientation)
            {
                case FontOrientation.LeftToRight:
                    return FontOrientationDto.LeftToRight;
                case FontOrientation.TopToBottom:
                    return FontOrientationDto.TopToBottom;
                default:
                    // Reached by any value other than the two members above.
                    throw new System.InvalidCastException("unknown type:" + fontOrientation.GetType() + "." + fontOrientation);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto with the same two cases. An unmatched FontOrientationDto throws instead
        /// of becoming LeftToRight.
        /// </summary>
        public static FontOrientation FromDto(this FontOrientationDto fontOrientationDto)
        {
            switch (fontOrientationDto)
            {
                case FontOrientationDto.LeftToRight:
                    return FontOrientation.LeftToRight;
                case FontOrientationDto.TopToBottom:
                    return FontOrientation.TopToBottom;
                default:
                    throw new System.InvalidCastException("unknown type:" + fontOrientationDto.GetType() + "." + fontOrientationDto);
            } // switch
        }
    }
}
