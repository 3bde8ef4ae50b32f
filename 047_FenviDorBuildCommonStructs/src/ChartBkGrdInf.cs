/*
 * Reads a chart background record. It starts with a flag word whose bit0 and bit1 mark whether the
 * background colour and the scale-area colour are used. The two TBrush values follow, read in
 * place in that order. ExplanFlag attaches one ON/OFF line for each of those two bits to the flag
 * field.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class ChartBkGrdInf : StructBase
    {
        public uint _flag;
        public TBrush _bkgrdBrh;
        public TBrush _scaleBrh;

        public ChartBkGrdInf()
        {
            _bkgrdBrh = new TBrush();
            _scaleBrh = new TBrush();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag",
                "//bit0(使用背景色)\r\n" +
                "//bit1(使用刻度区颜色)\r\n"));
            reader.ReadBaseData(node, context, () => new TBrush(), "_bkgrdBrh", "背景色", "->TBrush");
            reader.ReadBaseData(node, context, () => new TBrush(), "_scaleBrh", "刻度区颜色", "->TBrush");
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var value = fieldItem.Value;
            var builder = new StringBuilder();
            builder.Append("flag:");
            builder.AppendLine(value.GetHexStr());
            // For 0x3 both lines read ON; for 0x2 bit0 is OFF and bit1 is ON. Both lines use
            // AppendLine, so this explanation ends with a newline.
            builder.AppendLine((value & (1 << 0)) == (1 << 0) ? "bit0(使用背景色):ON" : "bit0(使用背景色):OFF");
            builder.AppendLine((((value) >> 1) & 1) == 1 ? "bit1(使用刻度区颜色):ON" : "bit1(使用刻度区颜色):OFF");

            fieldItem.Explanation = builder.ToString();
        }
    }
}
