/*
 * Decodes an alarm range record from the reader in a fixed order: a flag word, two
 * offset-referenced Var objects (lower and upper limits), two inline TBrush objects, then two uint
 * flash periods. Fields are added to the given node. When parentId is empty the record is read as
 * a top-level node, so the base class runs and the flag gets a bit explanation. Otherwise it is
 * read as a nested part of another record.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    public partial class AlarmRange : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Index for each object field, incremented in read order, so lower, upper, low brush
            // and up brush get 0, 1, 2, 3.
            int propCount = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // Nested reads still need a base position for ReadRelativeData, so the start is
                // recorded here instead of by the base call.
                StartReadPosition = reader.BaseStream.Position;
            }
            FieldItem<uint> flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(超下限闪烁)\r\n" +
                                                                             "//bit1(超上限闪烁)\r\n" +
                                                                             "//bit2(使用超下限设置)\r\n" +
                                                                             "//bit3(使用超上限设置)\r\n", null,
                                                     parentId);
            // The bit-by-bit explanation is produced only for the top-level read.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lower", "下限", "->Var", "下限",
                                    null, parentId, propCount++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_upper", "上限", "->Var", "上限",
                                    null, parentId, propCount++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_lowBrh", "超下限颜色", "->TBrush", null, null,
                                parentId, propCount++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_upBrh", "超上限颜色", "->TBrush", null, null,
                                parentId, propCount++);
            reader.ReadUInt32(node, "_tmLowFlsh", "超下限闪烁周期", null, null, parentId);
            reader.ReadUInt32(node, "_tmUpFlsh", "超上限闪烁周期", null, null, parentId);
        }

        /// <summary>
        /// Builds a hex header plus one ON/OFF line for each of bits 0–3. For example, 0x5 gives
        /// bit0 ON, bit1 OFF, bit2 ON, bit3 OFF. Higher bits are shown only in the hex value. The
        /// last line uses Append, so the text has no trailing newline.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint value = fieldItem.Value;
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("flag:");
            stringBuilder.AppendLine(value.GetHexStr());
            stringBuilder.AppendLine((value & 0x01) == 0x01 ? "bit0(超下限闪烁):ON" : "bit0(超下限闪烁):OFF");
            stringBuilder.AppendLine((value >> 1 & 0x01) == 0x01 ? "bit1(超上限闪烁):ON" : "bit1(超上限闪烁):OFF");
            stringBuilder.AppendLine((value >> 2 & 0x01) == 0x01 ? "bit2(使用超下限设置):ON" : "bit2(使用超下限设置):OFF");
            stringBuilder.Append((value >> 3 & 0x01) == 0x01 ? "bit3(使用超上限设置):ON" : "bit3(使用超上限设置):OFF");
            fieldItem.Explanation = stringBuilder.ToString();
        }
    }
}
