/*
 * Reads a numeric display format: a flag word, an ASCII format string of FormatSize bytes, then
 * integer and decimal digit counts. For a root node the flag also gets a per-bit ON/OFF
 * explanation from ExplanDatFlag.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class DataFmt : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // No StartReadPosition is recorded for a nested read, since every field here is read
            // in place with no relative offset.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            var flag = reader.ReadUInt32(node, "_datFlg", "_datFlg", "//bit0(数值上下限)\r\n//bit1(启用数值运算)\r\n//bit2(显示正号)\r\n//bit3(前导零)\r\n//bit4(字符等宽)", parentId: parentId);
            // Only a root node gets the explanation; a nested format keeps just the raw flag
            // description.
            if (string.IsNullOrEmpty(parentId))
                ExplanDatFlag(flag);
            reader.ReadString(Encoding.ASCII, node, FormatSize, "_fmt", "_fmt", "格式化字符串,”%d”, ”%u”, ”%x”, ”%f”等", parentId: parentId);
            reader.ReadUInt32(node, "_nInts", "整数位", "整数位", parentId: parentId);
            reader.ReadUInt32(node, "_nDecs", "小数位", "小数位", parentId: parentId);
        }
        /// <summary>
        /// Writes the hex value, then one line each for bits 0 to 4. For example, flag 0x18 shows
        /// bit3 and bit4 ON and the rest OFF. The last line uses Append, so the text has no
        /// trailing newline.
        /// </summary>
        private static void ExplanDatFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("datFlag:");
            sb.AppendLine(UsefulExtension.GetHexStr(flag));

            sb.AppendLine((flag & 1u) == 1u ? "bit0(数值上下限):ON" : "bit0(数值上下限):OFF");
            sb.AppendLine(((flag >> 1) & 1u) == 1u ? "bit1(启用数值运算):ON" : "bit1(启用数值运算):OFF");
            sb.AppendLine(((flag >> 2) & 1u) == 1u ? "bit2(显示正号):ON" : "bit2(显示正号):OFF");
            sb.AppendLine(((flag >> 3) & 1u) == 1u ? "bit3(前导零):ON" : "bit3(前导零):OFF");
            sb.Append(((flag >> 4) & 1u) == 1u ? "bit4(字符等宽):ON" : "bit4(字符等宽):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}
