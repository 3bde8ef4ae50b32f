/*
 * Decodes a single 32-bit rotation and alignment flag and attaches a readable breakdown to it. The
 * breakdown covers the DWORD count in bits 0–7, the horizontal position in bits 8–10, the vertical
 * position in bits 12–14 and the rotation angle in bits 16–24. ExplainFlag assembles the text and
 * delegates the two position fields to their own switch helpers.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 对齐方式 水平位置
    /// </summary>
    internal class TRotate : StructBase
    {
        /// <summary>
        ///  bit0~7(结构体的DWORD数)-(初始为1)
        ///bit8~10(水平位置)-(0-左,1-中,2-右)
        /// bit12~14(垂直位置)-(0-上,1-中,2-下)
        /// bit16~24(旋转角度)
        /// </summary>
        public UInt32 _flag;

        /// <summary>
        /// 生成结构类型对应的弹出节点
        /// </summary>
        /// <param name="node">要填充的节点</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node,
            GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            FieldItem<UInt32> fieldItem = reader.ReadUInt32(node, "_flag", "_flag",
                "\t// bit0~7(结构体的DWORD数)-(初始为1)\r\n" +
                "//bit8~10(水平位置)-(0-左,1-中,2-右)\r\n" +
                "//bit12~14(垂直位置)-(0-上,1-中,2-下)\r\n" +
                "// bit16~24(旋转角度)\r\n");
            ExplainFlag(fieldItem);
        }

        /// <summary>
        /// Worked example: 0x005A0101 gives DWORD count 0x01 = 1. Horizontal is (0x0101 &gt;&gt; 8)
        /// &amp; 7 = 1, centre. Vertical is (0x0101 &gt;&gt; 12) &amp; 7 = 0, top. The angle is
        /// (0x005A0101 &gt;&gt; 16) &amp; 0x1FF = 0x5A = 90.
        /// </summary>
        private static void ExplainFlag(FieldItem<UInt32> flagItem)
        {
            uint value = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(value.GetHexStr());
            sb.AppendLine("bit0~7(结构体的DWORD数)-(初始为1)为:" + (value & 0xFF));
            ExplainHorizontal(sb, value);
            ExplainVertical(sb, value);

            // The 0x1FF mask keeps nine bits, so the reported angle ranges from 0 to 511. Bit 11,
            // bit 15 and bits 25–31 are not reported.
            sb.Append("bit16~24(旋转角度)为:" + ((value >> 16) & 0x01FF));
            flagItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// 解释水平方向的值
        /// </summary>
        private static void ExplainHorizontal(StringBuilder sb, uint flag)
        {
            // Three bits allow values 0–7, but only 0–2 have names; 3–7 are printed as abnormal
            // with the raw value.
            var horizFlag = (flag >> 8) & 0x07;
            switch (horizFlag)
            {
                case 0x00:
                    sb.AppendLine("bit8~10(水平位置):0-左");
                    break;
                case 0x01:
                    sb.AppendLine("bit8~10(水平位置):1-中");
                    break;
                case 0x02:
                    sb.AppendLine("bit8~10(水平位置):2-右");
                    break;
                default:
                    sb.AppendLine("bit8~10(水平位置):数据异常" + horizFlag);
                    break;
            }
        }

        /// <summary>
        /// 解释垂直方向
        /// </summary>
        private static void ExplainVertical(StringBuilder sb, uint flag)
        {
            var vertFlag = (flag >> 12) & 0x07;
            switch (vertFlag)
            {
                case 0x00:
                    sb.AppendLine("bit12~14(垂直位置):0-上");
                    break;
                case 0x01:
                    sb.AppendLine("bit12~14(垂直位置):1-中");
                    break;
                case 0x02:
                    sb.AppendLine("bit12~14(垂直位置):2-下");
                    break;
                default:
                    sb.AppendLine("bit12~14(垂直位置):数据异常" + vertFlag);
                    break;
            }
        }
    }
}
