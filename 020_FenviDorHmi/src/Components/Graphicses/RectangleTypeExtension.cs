/*
 * Maps the rectangle variant between RectangleType and RectangleTypeDto in both directions, one
 * case per named member: Rectangle, Square and DashLine. Round trips keep the value, and unmatched
 * values throw InvalidCastException.
 */
using System;
using FenviDor.Components.Graphicses;

namespace FenviDor.Hmi.Components.Graphicses
{
    /// <summary>
    ///     矩形类型到指定值的扩展
    /// </summary>
    public static class RectangleTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static RectangleTypeDto ToDto(this RectangleType rectangleType)
        {
            switch (rectangleType)
            {
                case RectangleType.Rectangle:
                    return RectangleTypeDto.Rectangle;
                case RectangleType.Square:
                    return RectangleTypeDto.Square;
                // DashLine sits in the same enum as the shapes and goes through the same
                // name-for-name mapping, with no extra handling.
                case RectangleType.DashLine:
                    return RectangleTypeDto.DashLine;
                default:
                    throw new InvalidCastException("unknown type:" + rectangleType.GetType() + "." + rectangleType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static RectangleType FromDto(this RectangleTypeDto rectangleTypeDto)
        {
            switch (rectangleTypeDto)
            {
                case RectangleTypeDto.Rectangle:
                    return RectangleType.Rectangle;
                case RectangleTypeDto.Square:
                    return RectangleType.Square;
                case RectangleTypeDto.DashLine:
                    return RectangleType.DashLine;
                default:
                    // A Dto value with no case, such as an integer cast to RectangleTypeDto, ends
                    // here instead of becoming a plain Rectangle.
                    throw new InvalidCastException("unknown type:" + rectangleTypeDto.GetType() + "." + rectangleTypeDto);
            }
        }
    }
}
