/*
 * Reads a list-channel parameter record: flag, channel number, integer and decimal digit counts,
 * then relative offsets to a calculation and an alarm-range structure. Nested reads capture the
 * record start as StartReadPosition so both offsets resolve from it. At top level the flag is
 * explained by ExplanFlag, which hands the alignment field to ExplanAlign and adds bits 4 to 6 as
 * ON/OFF lines.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class LstChnPrm : StructBase
    {
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Child indexes are 0 for _calc and 1 for _alm.
            var readIndex = 0;
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~2(对齐方式)-(0-居中,1-左对齐,2-右对齐)\r\n//bit4(前导零)\r\n//bit5(字节交换)\r\n//bit6(Unicode)", null, parentId);
            if (string.IsNullOrEmpty(parentId))
                ExplanFlag(flagItem);
            reader.ReadUInt32(node, "_iChs", "通道号", "通道号", null, parentId);
            reader.ReadUInt32(node, "_nInts", "整数位", "整数位", null, parentId);
            reader.ReadUInt32(node, "_nDecs", "小数位", "小数位", null, parentId);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DataCalc(), "_calc", "运算", "->DataCalc", "运算", parentId: parentId, currentId: readIndex++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new AlarmRange(), "_alm", "上下限设置", "->AlarmRange", "上下限设置", parentId: parentId, currentId: readIndex++);
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Example: flag 0x51 gives alignment 1 (left), bit 4 ON, bit 5 OFF and bit 6 ON.
            ExplanAlign(sb, flag);
            sb.AppendLine((flag >> 0x04 & 0x01) == 0x01 ? "bit4(前导零):ON" : "bit4(前导零):OFF");
            sb.AppendLine((flag >> 0x05 & 0x01) == 0x01 ? "bit5(字节交换):ON" : "bit5(字节交换):OFF");
            sb.Append((flag >> 0x06 & 0x01) == 0x01 ? "bit6(Unicode):ON" : "bit6(Unicode):OFF");
            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanAlign(StringBuilder sb, uint flag)
        {
            // Only values 0 to 2 of this three-bit field are named; 3 to 7 are reported as
            // abnormal with the raw number, for example flag 0x07 yields 7.
            var align = flag & 7;
            switch (align)
            {
                case 0:
                    sb.AppendLine("bit0~2(对齐方式):0-居中");
                    break;
                case 1:
                    sb.AppendLine("bit0~2(对齐方式):1-左对齐");
                    break;
                case 2:
                    sb.AppendLine("bit0~2(对齐方式):2-右对齐");
                    break;
                default:
                    sb.AppendLine("bit0~2(对齐方式)数据异常:" + align);
                    break;
            }
        }
    }
}
