/*
 * Converts gradient orientations between GradientOrientationType and GradientOrientationTypeDto
 * with a pair of name-for-name switches. Both switches list the same twelve members, so ToDto
 * followed by FromDto returns the starting value: DiagonalDown becomes
 * GradientOrientationTypeDto.DiagonalDown and comes back as DiagonalDown. Because matching is by
 * name, the numeric values of the two enums may differ. Any value outside the twelve throws
 * InvalidCastException in either direction.
 */
using FenviDor.GraphicsDesigner;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// 渐变样式 扩展方法类
    /// </summary>
    public static class GradientOrientationTypeExtension
    {
        /// <summary>
        /// Converts a gradient orientation: the linear directions, the two radiation kinds and the
        /// designer shapes' None/Scross/Forward/Backward, the pie chart's outer/inner circle. Any other value throws InvalidCastException. Keep this method and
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
                // None has a case of its own, so it converts like any other orientation instead of
                // falling into default.
                case GradientOrientationType.None:
                    return GradientOrientationTypeDto.None;
                case GradientOrientationType.Scross:
                    return GradientOrientationTypeDto.Scross;
                case GradientOrientationType.Forward:
                    return GradientOrientationTypeDto.Forward;
                case GradientOrientationType.Backward:
                    return GradientOrientationTypeDto.Backward;
                case GradientOrientationType.OuterCircle:
                    return GradientOrientationTypeDto.OuterCircle;
                case GradientOrientationType.InnerCircle:
                    return GradientOrientationTypeDto.InnerCircle;
                default:
                    // Reached by any value not named above, including a number cast into the enum.
                    // The message is "unknown type:" followed by the full enum type name, a dot
                    // and the value's text.
                    throw new System.InvalidCastException("unknown type:" + gradientOrientationType.GetType() + "." + gradientOrientationType);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto, with the same twelve cases in the same order. A Dto orientation
        /// without a case here, such as a number with no matching member, throws instead of
        /// becoming some default orientation.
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
                case GradientOrientationTypeDto.None:
                    return GradientOrientationType.None;
                case GradientOrientationTypeDto.Scross:
                    return GradientOrientationType.Scross;
                case GradientOrientationTypeDto.Forward:
                    return GradientOrientationType.Forward;
                case GradientOrientationTypeDto.Backward:
                    return GradientOrientationType.Backward;
                // OuterCircle and InnerCircle map back the same way as the others. Without either
                // case, values of that kind would throw here.
                case GradientOrientationTypeDto.OuterCircle:
                    return GradientOrientationType.OuterCircle;
                case GradientOrientationTypeDto.InnerCircle:
                    return GradientOrientationType.InnerCircle;
                default:
                    // This message names GradientOrientationTypeDto, which sets a failure here
                    // apart from a failure in ToDto.
                    throw new System.InvalidCastException("unknown type:" + gradientOrientationTypeDto.GetType() + "." + gradientOrientationTypeDto);
            } // switch
        }
    }
}
