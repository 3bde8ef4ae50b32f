using FenviDor.GraphicsDesigner;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// 渐变类型 扩展方法类
    /// </summary>
    public static class GradientTypeExtension
    {
        /// <summary>
        /// Maps the eight gradient types: the two directional, the two end-based and four corners.
        /// The mapping is one to one and name for name. An unlisted value throws
        /// InvalidCastException, so a member added to GradientType without a case here will fail
        /// when saving.
        /// </summary>
        public static GradientTypeDto ToDto(this GradientType gradientType)
        {
            switch (gradientType)
            {
                case GradientType.BackgroundToForeground:
                    return GradientTypeDto.BackgroundToForeground;
                case GradientType.ForegroundToBackground:
                    return GradientTypeDto.ForegroundToBackground;
                case GradientType.BackgroundEnds:
                    return GradientTypeDto.BackgroundEnds;
                case GradientType.ForegroundEnds:
                    return GradientTypeDto.ForegroundEnds;
                case GradientType.CornerTopLeft:
                    return GradientTypeDto.CornerTopLeft;
                case GradientType.CornerTopRight:
                    return GradientTypeDto.CornerTopRight;
                case GradientType.CornerBottomRight:
                    return GradientTypeDto.CornerBottomRight;
                case GradientType.CornerBottomLeft:
                    return GradientTypeDto.CornerBottomLeft;
                default:
                    throw new System.InvalidCastException("unknown type:" + gradientType.GetType() + "." + gradientType);
            } // switch
        }

        /// <summary>
        /// Reverse mapping. A stored value with no case throws, so a file written with a member
        /// unknown here cannot be loaded. It does not silently change the gradient.
        /// </summary>
        public static GradientType FromDto(this GradientTypeDto gradientTypeDto)
        {
            switch (gradientTypeDto)
            {
                case GradientTypeDto.BackgroundToForeground:
                    return GradientType.BackgroundToForeground;
                case GradientTypeDto.ForegroundToBackground:
                    return GradientType.ForegroundToBackground;
                case GradientTypeDto.BackgroundEnds:
                    return GradientType.BackgroundEnds;
                case GradientTypeDto.ForegroundEnds:
                    return GradientType.ForegroundEnds;
                case GradientTypeDto.CornerTopLeft:
                    return GradientType.CornerTopLeft;
                case GradientTypeDto.CornerTopRight:
                    return GradientType.CornerTopRight;
                case GradientTypeDto.CornerBottomRight:
                    return GradientType.CornerBottomRight;
                case GradientTypeDto.CornerBottomLeft:
                    return GradientType.CornerBottomLeft;
                default:
                    throw new System.InvalidCastException("unknown type:" + gradientTypeDto.GetType() + "." + gradientTypeDto);
            } // switch
        }
    }
}
