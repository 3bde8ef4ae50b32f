/*
 * Turns an arrow's style into a bit mask in one of two encodings. GetArrowModelFlags handles a
 * GraphicsArrowModel and uses small values, while GetArrowFlags handles a
 * FenviDor.Components.GraphicsArrow and uses single high bits. Both return 0 when UseArrow is
 * false, whatever the style. Both throw InvalidOperationException for a style outside the six
 * handled ones. Each casts its object argument to its own arrow type, so passing the other type
 * throws InvalidCastException.
 */
namespace GraphicsArrowHelpers
{
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.Hmi.Models.Components;
    using System;
    using System.Runtime.CompilerServices;

    internal static class ArrowStyleExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint GetArrowModelFlags( this object a )
        {
            // A result of 0 means no arrow is drawn.
            uint data = 0;

            // ArrowStyle is only checked when UseArrow is true, so a disabled arrow with an
            // unknown style returns 0 instead of throwing.
            if (((GraphicsArrowModel)a).UseArrow)
            {
                switch(((GraphicsArrowModel)a).ArrowStyle)
                {
                    // CommonBoth is CommonLeft plus CommonRight (1 | 16 = 17), and SolidBoth is SolidLeft plus
                    // SolidRight (2 | 32 = 34). Changing a base value means changing the combined one too.
                    case ArrowStyleType.CommonLeft: data = 1; break;
                    case ArrowStyleType.CommonRight: data = 16; break;
                    case ArrowStyleType.CommonBoth: data = 17; break;
                    case ArrowStyleType.SolidLeft: data = 2; break;
                    case ArrowStyleType.SolidRight: data = 32; break;
                    case ArrowStyleType.SolidBoth: data = 34; break;
                    default:
                        throw new InvalidOperationException ("未知的数据类型：" + ((GraphicsArrowModel)a).ArrowStyle.ToString());
                }
            }

            return data;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint GetArrowFlags( this object a )
        {
            uint data = 0;

            if (((FenviDor.Components.GraphicsArrow)a).UseArrow)
            {
                switch(((FenviDor.Components.GraphicsArrow)a).ArrowStyle)
                {
                    // The same pairing uses single high bits here: CommonLeft is bit 22, SolidLeft
                    // bit 23, CommonRight bit 25 and SolidRight bit 26. CommonBoth sets bits 22 and 25, and
                    // SolidBoth sets bits 23 and 26.
                    case ArrowStyleType.CommonLeft: data = 4194304; break;
                    case ArrowStyleType.CommonRight: data = 33554432; break;
                    // For example, 4194304 | 33554432 gives 37748736.
                    case ArrowStyleType.CommonBoth: data = 4194304; data |= 33554432; break;
                    case ArrowStyleType.SolidLeft: data = 8388608; break;
                    case ArrowStyleType.SolidRight: data = 67108864; break;
                    // For example, 8388608 | 67108864 gives 75497472.
                    case ArrowStyleType.SolidBoth: data = 8388608; data |= 67108864; break;
                    default:
                        throw new InvalidOperationException ("未知的数据类型：" + ((FenviDor.Components.GraphicsArrow)a).ArrowStyle.ToString());
                }
            }

            return data;
        }
    }
}
