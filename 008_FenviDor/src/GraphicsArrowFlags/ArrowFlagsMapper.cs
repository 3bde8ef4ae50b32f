/*
 * Turns an arrow model's UseArrow switch and ArrowStyle into unsigned bit flags. Each of the two
 * methods handles one model type and has its own bit layout. A disabled arrow gives 0 whatever its
 * style. A style outside the six handled values throws InvalidOperationException, and the message
 * carries the style name.
 */
namespace GraphicsArrowFlags {
    using System;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.Hmi.Models.Components;
    using System.Runtime.CompilerServices;
    
    
    internal static class ArrowFlagsMapper {
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static uint GetArrowStyleFlags(this object model) {
            // The cast throws InvalidCastException if the object is not a GraphicsArrowModel. The
            // UseArrow check comes before the switch, so a disabled arrow never reaches the style
            // mapping.
            GraphicsArrowModel arrow = ((GraphicsArrowModel)(model));
            if (!arrow.UseArrow) {
                return 0;
            }
            ArrowStyleType style = arrow.ArrowStyle;
            switch (style) {
                case ArrowStyleType.CommonLeft:
                    return 1;
                case ArrowStyleType.CommonRight:
                    return 16;
                // Each Both value is the OR of its Left and Right values: 17 = 1 | 16 here, and 34
                // = 2 | 32 below.
                case ArrowStyleType.CommonBoth:
                    return 17;
                case ArrowStyleType.SolidLeft:
                    return 2;
                case ArrowStyleType.SolidRight:
                    return 32;
                case ArrowStyleType.SolidBoth:
                    return 34;
                default:
                    throw new System.InvalidOperationException(string.Concat("未知的数据类型：", style.ToString()));
            }
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static uint GetArrowDecorationFlags(this object model) {
            // Unlike GetArrowStyleFlags, this method expects a FenviDor.Components.GraphicsArrow
            // and maps the same six styles to higher bits. It builds the Both cases with an
            // explicit OR.
            FenviDor.Components.GraphicsArrow arrow = ((FenviDor.Components.GraphicsArrow)(model));
            if (!arrow.UseArrow) {
                return 0;
            }
            ArrowStyleType style = arrow.ArrowStyle;
            switch (style) {
                case ArrowStyleType.CommonLeft:
                    return 4194304;
                case ArrowStyleType.CommonRight:
                    return 33554432;
                case ArrowStyleType.CommonBoth:
                    return (4194304 | 33554432);
                case ArrowStyleType.SolidLeft:
                    return 8388608;
                case ArrowStyleType.SolidRight:
                    return 67108864;
                case ArrowStyleType.SolidBoth:
                    return (8388608 | 67108864);
                default:
                    throw new System.InvalidOperationException(string.Concat("未知的数据类型：", style.ToString()));
            }
        }
    }
}
