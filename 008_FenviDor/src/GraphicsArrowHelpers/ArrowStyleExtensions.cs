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
            uint data = 0;

            // With UseArrow false the result is 0 whatever ArrowStyle holds, so only enabled
            // arrows can throw.
            if (((GraphicsArrowModel)a).UseArrow)
            {
                switch(((GraphicsArrowModel)a).ArrowStyle)
                {
                    // Diamond is Closed plus Open (1 | 16 = 17), and Right is DoubleOpen plus Left
                    // (2 | 32 = 34). Changing a base value means changing the combined one too.
                    case ArrowStyleType.Closed: data = 1; break;
                    case ArrowStyleType.Open: data = 16; break;
                    case ArrowStyleType.Diamond: data = 17; break;
                    case ArrowStyleType.DoubleOpen: data = 2; break;
                    case ArrowStyleType.Left: data = 32; break;
                    case ArrowStyleType.Right: data = 34; break;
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
                    // The same pairing uses single high bits here: Closed is bit 22, DoubleOpen
                    // bit 23, Open bit 25 and Left bit 26. Diamond sets bits 22 and 25, and Right
                    // sets bits 23 and 26.
                    case ArrowStyleType.Closed: data = 4194304; break;
                    case ArrowStyleType.Open: data = 33554432; break;
                    case ArrowStyleType.Diamond: data = 4194304; data |= 33554432; break;
                    case ArrowStyleType.DoubleOpen: data = 8388608; break;
                    case ArrowStyleType.Left: data = 67108864; break;
                    case ArrowStyleType.Right: data = 8388608; data |= 67108864; break;
                    default:
                        throw new InvalidOperationException ("未知的数据类型：" + ((FenviDor.Components.GraphicsArrow)a).ArrowStyle.ToString());
                }
            }

            return data;
        }
    }
}
