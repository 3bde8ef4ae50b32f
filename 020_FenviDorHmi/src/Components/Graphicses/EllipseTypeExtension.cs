/*
 * Converts the ellipse shape setting between EllipseType and EllipseTypeDto in both directions,
 * matching Ellipse and Circle by name so that ToDto followed by FromDto gives back the input; any
 * other value throws InvalidCastException instead of being passed through.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     椭圆类型到指定值的扩展
    /// </summary>
    public static class EllipseTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static EllipseTypeDto ToDto(this EllipseType ellipseType)
        {
            // Cases compare members, not underlying numbers, so the two enums need not share
            // numeric values; a member added to EllipseType without a case here ends in the
            // default throw.
            switch (ellipseType)
            {
                case EllipseType.Ellipse:
                    return EllipseTypeDto.Ellipse;
                case EllipseType.Circle:
                    return EllipseTypeDto.Circle;
                default:
                    throw new InvalidCastException("unknown type:" + ellipseType.GetType() + "." + ellipseType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static EllipseType FromDto(this EllipseTypeDto ellipseTypeDto)
        {
            switch (ellipseTypeDto)
            {
                case EllipseTypeDto.Ellipse:
                    return EllipseType.Ellipse;
                case EllipseTypeDto.Circle:
                    return EllipseType.Circle;
                default:
                    throw new InvalidCastException("unknown type:" + ellipseTypeDto.GetType() + "." + ellipseTypeDto);
            }
        }
    }
}
