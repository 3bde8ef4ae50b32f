/*
 * Decodes a text layout record: a flag that packs the struct's DWORD count and its horizontal and
 * vertical alignment, followed by horizontal and vertical margins read as 16-bit values. For a
 * top-level read, ExplanFlag turns the flag into readable text and attaches it as the flag field's
 * explanation.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 文本结构
    /// </summary>
    public partial class TxtPrm : StructBase
    {



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                @"// bit0~7(结构体的DWORD数)-(初始为2)
//bit8~10(水平位置)-(0-左,1-中,2-右)
//bit12~14(垂直位置)-(0-上,1-中,2-下)
", null, parentId, false, false);
            // Only top-level reads get the explanation; nested reads still read the same fields,
            // so the reader ends past the margins either way.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }
            reader.ReadUInt16(node, "_horizMargin", "水平边距", "水平边距(左边距或右边距)", parentId, false);
            reader.ReadUInt16(node, "_vertMargin", "垂直边距", "垂直边距(上边距或下边距)", parentId, false);
        }
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // The low byte is the DWORD count. For example, flag 0x1202 gives count 2, horizontal
            // 2 (right) and vertical 1 (middle).
            sb.AppendLine("bit0~7(结构体的DWORD数)为:" + (flag & Convert.ToUInt32(0xFF)));

            //横向
            ExplanHoriz(sb, flag);
            //纵向
            ExplanVert(sb, flag);
            fieldItem.Explanation = sb.ToString();

        }

        private static void ExplanVert(StringBuilder sb, uint flag)
        {
            // Mask 0x7000 keeps bits 12–14, so the shifted value is 0–7; only 0–2 have names, and
            // 3–7 are reported as anomalous along with the raw number.
            var verPos = ((flag & 0x7000) >> 12);
            switch (verPos)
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
                    sb.AppendLine("bit12~14(垂直位置)数据异常" + verPos);
                    break;
            }
        }
        private static void ExplanHoriz(StringBuilder sb, uint flag)
        {

            // Bits 8–10 follow the same scheme using mask 0x700; bit 11, which sits between the
            // two fields, is never inspected.
            var horizPos = ((flag & 0x700) >> 8);
            switch (horizPos)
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
                    sb.AppendLine("bit8~10(水平位置)数据异常" + horizPos);
                    break;
            }
        }
    }
}
