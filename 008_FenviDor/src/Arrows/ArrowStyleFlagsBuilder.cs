/*
 * Encodes a graphics arrow's style as bit flags in two separate layouts. Both methods return 0
 * when UseArrow is false and throw InvalidOperationException for an unlisted style. GetArrowFlags
 * reads a GraphicsArrowModel and packs the style into the low byte. GetGraphicsArrowFlags reads a
 * GraphicsArrow and places the same left and right information in bits 22 to 26.
 */
using System;
using FenviDor.Components;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components;

namespace Arrows
{
    internal static class ArrowStyleFlagsBuilder
    {
        public static uint GetArrowFlags(this Object arrow)
        {
            // A result of 0 means no arrow at either end; it is also returned when UseArrow is
            // off.
            uint data = 0x00000000;

            if (((GraphicsArrowModel)arrow).UseArrow)
            {
                switch (((GraphicsArrowModel)arrow).ArrowStyle)
                {
                    case ArrowStyleType.CommonLeft:
                        // The low nibble holds the left end (1 common, 2 solid) and the high
                        // nibble the right end (0x10 common, 0x20 solid). A Both style is the OR
                        // of its two sides, for example 0x01 | 0x10 = 0x11.
                        data = 0x01;
                        break;
                    case ArrowStyleType.CommonRight:
                        data = 0x10;
                        break;
                    case ArrowStyleType.CommonBoth:
                        data = 0x11;
                        break;
                    case ArrowStyleType.SolidLeft:
                        data = 0x02;
                        break;
                    case ArrowStyleType.SolidRight:
                        data = 0x20;
                        break;
                    case ArrowStyleType.SolidBoth:
                        data = 0x22;
                        break;
                    default:
                        throw new InvalidOperationException("未知的数据类型：" + ((GraphicsArrowModel)arrow).ArrowStyle.ToString());
                }
            }

            return data;
        }

        public static uint GetGraphicsArrowFlags(this Object arrow)
        {
            // A result of 0 means no arrow bits are set, matching the case where UseArrow is
            // false.
            uint data = 0x00000000;

            if (((GraphicsArrow)arrow).UseArrow)
            {
                switch (((GraphicsArrow)arrow).ArrowStyle)
                {
                    case ArrowStyleType.CommonLeft:
                        // Bit 22 is common left, bit 23 solid left, bit 25 common right and bit 26
                        // solid right, so 1 << 22 = 0x00400000.
                        data = 1 << 22;
                        break;
                    case ArrowStyleType.CommonRight:
                        data = 1 << 25;
                        break;
                    case ArrowStyleType.CommonBoth:
                        data = 1 << 22;
                        data |= 1 << 25;
                        break;
                    case ArrowStyleType.SolidLeft:
                        data = 1 << 23;
                        break;
                    case ArrowStyleType.SolidRight:
                        data = 1 << 26;
                        break;
                    case ArrowStyleType.SolidBoth:
                        // SolidBoth sets two bits: 0x00800000 | 0x04000000 = 0x04800000.
                        data = 1 << 23;
                        data |= 1 << 26;
                        break;
                    default:
                        throw new InvalidOperationException("未知的数据类型：" + ((GraphicsArrow)arrow).ArrowStyle.ToString());
                }
            }

            return data;
        }
    }


}
