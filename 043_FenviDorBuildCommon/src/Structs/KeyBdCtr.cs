/*
 * Reads a popup-keyboard control record: a flag, a window ID and an embedded popup Point, in that
 * stream order. For top-level reads the base header comes first and the flag is expanded into a
 * text explanation by ExplanFlag. ExplanFlag lists bits 0 to 2 as ON/OFF and hands the horizontal
 * and vertical position fields to ExplanHoriz and ExplanVert.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class KeyBdCtr : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(使用弹出键盘)\r\n//bit1(键盘在指定位置弹出)\r\n//bit2(自动调整位置)\r\n//bit8~10(弹出水平位置)-(0-左,1-中,2-右)\r\n//bit12~14(弹出垂直位置)-(0-上,1-中,2-下)\r\n", null, parentId);
            if(string.IsNullOrEmpty(parentId))
                ExplanFlag(flagItem);

            reader.ReadUInt32(node, "_id", "窗口ID", "窗口ID", null, parentId);
            reader.ReadBaseData(node, context, () => new Point(), "_pos", "弹出位置", "->Point", null, null, parentId);
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 0x01) == 0x01 ? "bit0(使用弹出键盘):ON" : "bit0(使用弹出键盘):OFF");
            sb.AppendLine((flag >> 0x01 & 0x01) == 0x01 ? "bit1(键盘在指定位置弹出):ON" : "bit1(键盘在指定位置弹出):OFF");
            sb.AppendLine((flag >> 0x02 & 0x01) == 0x01 ? "bit2(自动调整位置):ON" : "bit2(自动调整位置):OFF");
            // Example: flag 0x1203 shows bits 0 and 1 ON, bit 2 OFF, horizontal value 2 and
            // vertical value 1.
            ExplanHoriz(sb, flag);
            ExplanVert(sb, flag);
            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanVert(StringBuilder sb, uint flag)
        {
            // Bits 12 to 14 are masked to 0..7, but only 0, 1 and 2 have names; any other value,
            // such as 5, is reported as abnormal together with the number.
            var value = flag >> 12 & 7u;
            switch (value)
            {
                case 0: sb.AppendLine("bit12~14(弹出垂直位置):0-上"); break;
                case 1: sb.AppendLine("bit12~14(弹出垂直位置):1-中"); break;
                case 2: sb.AppendLine("bit12~14(弹出垂直位置):2-下"); break;
                default: sb.AppendLine("bit12~14(弹出垂直位置)数据异常:" + value); break;
            }
        }

        private static void ExplanHoriz(StringBuilder sb, uint flag)
        {
            // For flag 0x1203, (0x1203 >> 8) & 7 is 0x12 & 7, which is 2, the third named
            // horizontal position.
            var value = flag >> 8 & 7u;
            switch (value)
            {
                case 0: sb.AppendLine("bit8~10(弹出水平位置):0-左"); break;
                case 1: sb.AppendLine("bit8~10(弹出水平位置):1-中"); break;
                case 2: sb.AppendLine("bit8~10(弹出水平位置):2-右"); break;
                default: sb.AppendLine("bit8~10(弹出水平位置)数据异常:" + value); break;
            }
        }
    }
}
