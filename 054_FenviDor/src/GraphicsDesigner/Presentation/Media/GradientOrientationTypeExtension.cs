using FenviDor.GraphicsDesigner;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// 渐变样式 扩展方法类
    /// </summary>
    public static class GradientOrientationTypeExtension
    {
        /// <summary>
        /// Converts one of the six gradient orientations, covering linear directions and the two
        /// radiation kinds. Any other value throws InvalidCastException. Keep this method and
        /// FromDto in step so a saved orientation loads back as the same member.
        /// </summary>
        public static GradientOrientationTypeDto ToDto(this GradientOrientationType gradientOrientationType)
        {
            switch (gradientOrientationType)
            {
                case GradientOrientationType.Horizontal:
                    return GradientOrientationTypeDto.Horizontal;
                case GradientOrientationType.Vertical:
                    return GradientOrientationTypeDto.Vertical;
                case GradientOrientationType.DiagonalUp:
                    return GradientOrientationTypeDto.DiagonalUp;
                case GradientOrientationType.DiagonalDown:
                    return GradientOrientationTypeDto.DiagonalDown;
                case GradientOrientationType.CornerRadiation:
                    return GradientOrientationTypeDto.CornerRadiation;
                case GradientOrientationType.CenterRadiation:
                    return GradientOrientationTypeDto.CenterRadiation;
                default:
                    throw new System.InvalidCastException("unknown type:" + gradientOrientationType.GetType() + "." + gradientOrientationType);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto. It matches by member name, not by number, so the two enums may use
        /// different underlying values.
        /// </summary>
        public static GradientOrientationType FromDto(this GradientOrientationTypeDto gradientOrientationTypeDto)
        {
            switch (gradientOrientationTypeDto)
            {
                case GradientOrientationTypeDto.Horizontal:
                    return GradientOrientationType.Horizontal;
                case GradientOrientationTypeDto.Vertical:
                    return GradientOrientationType.Vertical;
                case GradientOrientationTypeDto.DiagonalUp:
                    return GradientOrientationType.DiagonalUp;
                case GradientOrientationTypeDto.DiagonalDown:
                    return GradientOrientationType.DiagonalDown;
                case GradientOrientationTypeDto.CornerRadiation:
                    return GradientOrientationType.CornerRadiation;
                case GradientOrientationTypeDto.CenterRadiation:
                    return GradientOrientationType.CenterRadiation;
                default:
                    throw new System.InvalidCastException("unknown type:" + gradientOrientationTypeDto.GetType() + "." + gradientOrientationTypeDto);
            } // switch
        }
    }
}
