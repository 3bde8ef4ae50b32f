/*
 * Reads a rotation record consisting of a single 32-bit flag. At the top level it attaches a text
 * decoding of the flag's packed sub-fields: a DWORD count in bits 0–7, the horizontal position in
 * bits 8–10, the vertical position in bits 12–14 and the rotation angle in bits 16–24. Nested
 * reads only read the flag.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 字体旋转值STRUCT
    /// </summary>
    public partial class TRotate : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>

        /// <summary>
        /// 生成节点树
        /// </summary>
        /// <param name="reader">二进制读取流</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            var flagField = reader.ReadUInt32(node, "_flag", "_flag", "\t// bit0~7(结构体的DWORD数)-(初始为1)\r\n" +
                "//bit8~10(水平位置)-(0-左,1-中,2-右)\r\n" +
                "//bit12~14(垂直位置)-(0-上,1-中,2-下)\r\n" +
                "// bit16~24(旋转角度)\r\n", null, parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplainFlag(flagField);
            }
        }

        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            // Decodes the sub-fields in ascending bit order. For example, flag 0x005A1201 gives
            // count 1, horizontal 2 (right), vertical 1 (middle) and angle 0x5A = 90.
            uint flag = flagItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine("bit0~7(结构体的DWORD数)-(初始为1)为:" + (flag & 0xff));
            ExplainHorizontal(sb, flag);
            ExplainVertical(sb, flag);
            // The mask 0x1ff keeps nine bits, so the angle ranges from 0 to 511; bits 11 and 15
            // are not decoded. This last line uses Append, so the text has no trailing newline.
            sb.Append("bit16~24(旋转角度)为:" + (flag >> 16 & 0x1ff));
            flagItem.Explanation = sb.ToString();
        }

        private static void ExplainHorizontal(StringBuilder sb, uint flag)
        {
            // Three bits allow values 0–7, but only 0–2 are named; values 3–7 are reported as
            // abnormal with the raw value.
            uint type = (flag >> 8) & 0x07;
            switch (type)
            {
                case 0:
                    sb.AppendLine("bit8~10(水平位置):0-左");
                    break;
                case 1:
                    sb.AppendLine("bit8~10(水平位置):1-中");
                    break;
                case 2:
                    sb.AppendLine("bit8~10(水平位置):2-右");
                    break;
                default:
                    sb.AppendLine("bit8~10(水平位置):数据异常" + type);
                    break;
            }
        }

        private static void ExplainVertical(StringBuilder sb, uint flag)
        {
            // Uses the same scheme as the horizontal field, shifted to bits 12–14: 0 is top, 1 is
            // middle and 2 is bottom.
            uint type = (flag >> 12) & 0x07;
            switch (type)
            {
                case 0:
                    sb.AppendLine("bit12~14(垂直位置):0-上");
                    break;
                case 1:
                    sb.AppendLine("bit12~14(垂直位置):1-中");
                    break;
                case 2:
                    sb.AppendLine("bit12~14(垂直位置):2-下");
                    break;
                default:
                    sb.AppendLine("bit12~14(垂直位置):数据异常" + type);
                    break;
            }
        }
    }
}
