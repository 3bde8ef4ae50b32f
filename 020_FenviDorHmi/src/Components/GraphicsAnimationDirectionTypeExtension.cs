using System;
using FenviDor.Components;

namespace FenviDor.Hmi.Components
{
    /// <summary>
    ///     图形动画方向与 Dto 之间的转换
    /// </summary>
    public static class GraphicsAnimationDirectionTypeExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static GraphicsAnimationDirectionTypeDto ToDto(this GraphicsAnimationDirectionType directionType)
        {
            switch (directionType)
            {
                case GraphicsAnimationDirectionType.LeftToRight:
                    return GraphicsAnimationDirectionTypeDto.LeftToRight;
                case GraphicsAnimationDirectionType.RightToLeft:
                    return GraphicsAnimationDirectionTypeDto.RightToLeft;
                case GraphicsAnimationDirectionType.TopToBottom:
                    return GraphicsAnimationDirectionTypeDto.TopToBottom;
                case GraphicsAnimationDirectionType.BottomToTop:
                    return GraphicsAnimationDirectionTypeDto.BottomToTop;
                default:
                    throw new InvalidCastException("unknown type:" + directionType.GetType() + "." + directionType);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static GraphicsAnimationDirectionType FromDto(this GraphicsAnimationDirectionTypeDto directionTypeDto)
        {
            switch (directionTypeDto)
            {
                case GraphicsAnimationDirectionTypeDto.LeftToRight:
                    return GraphicsAnimationDirectionType.LeftToRight;
                case GraphicsAnimationDirectionTypeDto.RightToLeft:
                    return GraphicsAnimationDirectionType.RightToLeft;
                case GraphicsAnimationDirectionTypeDto.TopToBottom:
                    return GraphicsAnimationDirectionType.TopToBottom;
                case GraphicsAnimationDirectionTypeDto.BottomToTop:
                    return GraphicsAnimationDirectionType.BottomToTop;
                default:
                    throw new InvalidCastException("unknown type:" + directionTypeDto.GetType() + "." + directionTypeDto);
            }
        }
    }
}
