/*
 * Converts gradient types between GradientType and GradientTypeDto, with one switch for each
 * direction. Both switches list the same twenty members in the same order and match them by name,
 * so the numeric values of the two enums need not line up. A round trip keeps the value:
 * CornerBottomRight becomes GradientTypeDto.CornerBottomRight, and FromDto turns that back into
 * CornerBottomRight. Any value a switch does not name throws InvalidCastException rather than
 * being replaced by a default gradient.
 */
using FenviDor.GraphicsDesigner;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// 渐变类型 扩展方法类
    /// </summary>
    public static class GradientTypeExtension
    {
        /// <summary>
        /// Maps the gradient types: the two directional, the two end-based, four corners and the designer shapes' styles.
        /// The mapping is one to one and name for name. An unlisted value throws
        /// InvalidCastException, so a member added to GradientType without a case here will fail
        /// when saving.
        /// </summary>
        public static GradientTypeDto ToDto(this GradientType gradientType)
        {
            // Each case returns immediately, so the cases are independent of one another and can
            // be reordered without changing any result.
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
                // Each of the four corner members needs its own case here and in FromDto. If one
                // were missing, only that corner would throw.
                case GradientType.CornerTopLeft:
                    return GradientTypeDto.CornerTopLeft;
                case GradientType.CornerTopRight:
                    return GradientTypeDto.CornerTopRight;
                case GradientType.CornerBottomRight:
                    return GradientTypeDto.CornerBottomRight;
                case GradientType.CornerBottomLeft:
                    return GradientTypeDto.CornerBottomLeft;
                // The cases from AxialGradient down to SharpFourRoundCorners are matched the same
                // way. JinHouYuan and AllGradual map like any other member.
                case GradientType.AxialGradient:
                    return GradientTypeDto.AxialGradient;
                case GradientType.LinearGradient:
                    return GradientTypeDto.LinearGradient;
                case GradientType.OctagonGradient:
                    return GradientTypeDto.OctagonGradient;
                case GradientType.RadialGradient:
                    return GradientTypeDto.RadialGradient;
                case GradientType.LongDiamondGradient:
                    return GradientTypeDto.LongDiamondGradient;
                case GradientType.FlexDiamondGradient:
                    return GradientTypeDto.FlexDiamondGradient;
                case GradientType.DiamondGradient:
                    return GradientTypeDto.DiamondGradient;
                case GradientType.AxialDiamondGradient:
                    return GradientTypeDto.AxialDiamondGradient;
                case GradientType.JinHouYuan:
                    return GradientTypeDto.JinHouYuan;
                case GradientType.AllGradual:
                    return GradientTypeDto.AllGradual;
                case GradientType.Solid:
                    return GradientTypeDto.Solid;
                case GradientType.SharpFourRoundCorners:
                    return GradientTypeDto.SharpFourRoundCorners;
                default:
                    // The exception text is "unknown type:", the enum's full type name, a dot and
                    // the value. A value cast from a number that matches no member shows as that
                    // number.
                    throw new System.InvalidCastException("unknown type:" + gradientType.GetType() + "." + gradientType);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto with the same twenty cases. A GradientTypeDto that has no case here,
        /// such as a number that matches no member, throws instead of turning into some default
        /// gradient.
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
                case GradientTypeDto.AxialGradient:
                    return GradientType.AxialGradient;
                case GradientTypeDto.LinearGradient:
                    return GradientType.LinearGradient;
                case GradientTypeDto.OctagonGradient:
                    return GradientType.OctagonGradient;
                case GradientTypeDto.RadialGradient:
                    return GradientType.RadialGradient;
                case GradientTypeDto.LongDiamondGradient:
                    return GradientType.LongDiamondGradient;
                case GradientTypeDto.FlexDiamondGradient:
                    return GradientType.FlexDiamondGradient;
                case GradientTypeDto.DiamondGradient:
                    return GradientType.DiamondGradient;
                case GradientTypeDto.AxialDiamondGradient:
                    return GradientType.AxialDiamondGradient;
                case GradientTypeDto.JinHouYuan:
                    return GradientType.JinHouYuan;
                case GradientTypeDto.AllGradual:
                    return GradientType.AllGradual;
                // Solid is mapped like every other member: it becomes GradientType.Solid and
                // nothing else.
                case GradientTypeDto.Solid:
                    return GradientType.Solid;
                case GradientTypeDto.SharpFourRoundCorners:
                    return GradientType.SharpFourRoundCorners;
                default:
                    // This message names GradientTypeDto, so it shows which direction of the
                    // conversion failed.
                    throw new System.InvalidCastException("unknown type:" + gradientTypeDto.GetType() + "." + gradientTypeDto);
            } // switch
        }
    }
}
