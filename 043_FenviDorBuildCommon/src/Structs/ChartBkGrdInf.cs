/*
 * Reads chart background settings: a flag word and two inline TBrush objects for background and
 * scale area. The flag explanation is added only when read as a top-level node.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    public partial class ChartBkGrdInf : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Gives the two brush reads indexes 0 and 1 in read order.
            int propCount = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            FieldItem<uint> flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(使用背景色)\r\n" +
                                                                             "//bit1(使用刻度区颜色)\r\n", null,
                                                     parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }
            reader.ReadBaseData(node, context, () => new TBrush(), "_bkgrdBrh", "背景色", "->TBrush", null, null,
                                parentId, propCount++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_scaleBrh", "刻度区颜色", "->TBrush", null, null,
                                parentId, propCount++);
        }

        /// <summary>
        /// Reports bits 0 and 1 after the hex value; 0x1 gives bit0 ON and bit1 OFF. Both lines end
        /// with a newline.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint value = fieldItem.Value;
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("flag:");
            stringBuilder.AppendLine(value.GetHexStr());
            stringBuilder.AppendLine((value & 0x01) == 0x01 ? "bit0(使用背景色):ON" : "bit0(使用背景色):OFF");
            stringBuilder.AppendLine((value >> 1 & 0x01) == 0x01 ? "bit1(使用刻度区颜色):ON" : "bit1(使用刻度区颜色):OFF");
            fieldItem.Explanation = stringBuilder.ToString();
        }
    }
}
