/*
 * Reads an alarm range record from a binary stream into a StructNode tree. The record is a 32-bit
 * flag word, then two Var values reached through offsets relative to StartReadPosition, then two
 * TBrush colours read in place, then two 32-bit flash periods. The base GenerateStructNode runs
 * first, then each field is read in stream order. The order of the read calls must therefore match
 * the binary layout. ExplanFlag turns the flag word into an ON/OFF explanation for each bit and
 * attaches it to the flag field.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class AlarmRange : StructBase
    {
        public uint _flag;
        public Var _lower; //下限 -> Var
        public Var _upper; //上限 -> Var
        public TBrush _lowBrh; //超下限颜色 -> TBrush
        public TBrush _upBrh; //超上限颜色 -> TBrush
        public uint _tmLowFlsh; //超下限闪烁周期
        public uint _tmUpFlsh; //超上限闪烁周期

        public AlarmRange()
        {
            _lowBrh = new TBrush();
            _upBrh = new TBrush();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            // The flag field is read and handed straight to ExplanFlag, which fills its
            // Explanation; the extra string lists the four bits that carry meaning.
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag",
                "//bit0(超下限闪烁)\r\n" +
                "//bit1(超上限闪烁)\r\n" +
                "//bit2(使用超下限设置)\r\n" +
                "//bit3(使用超上限设置)\r\n"));

            //下限 -> Var
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lower", "下限", "->Var", "下限");
            //上限 -> Var
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_upper", "上限", "->Var", "上限");

            //超下限颜色 -> TBrush
            reader.ReadBaseData(node, context, () => new TBrush(), "_lowBrh", "超下限颜色", "->TBrush");
            //超上限颜色 -> TBrush
            reader.ReadBaseData(node, context, () => new TBrush(), "_upBrh", "超上限颜色", "->TBrush");

            //超下限闪烁周期
            reader.ReadUInt32(node, "_tmLowFlsh", "超下限闪烁周期");

            //超上限闪烁周期
            reader.ReadUInt32(node, "_tmUpFlsh", "超上限闪烁周期");
        }

        /// <summary>
        /// Builds the explanation as a line with the hex value, then one ON/OFF line for each of
        /// bits 0 to 3. For example, 0x5 gives bit0 ON, bit1 OFF, bit2 ON, bit3 OFF. The last line
        /// uses Append, so the text has no trailing newline.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var value = fieldItem.Value;
            var builder = new StringBuilder();
            builder.Append("flag:");
            builder.AppendLine(value.GetHexStr());
            builder.AppendLine((value & (1 << 0)) == (1 << 0) ? "bit0(超下限闪烁):ON" : "bit0(超下限闪烁):OFF");
            builder.AppendLine((((value) >> 1) & 1) == 1 ? "bit1(超上限闪烁):ON" : "bit1(超上限闪烁):OFF");
            builder.AppendLine((((value) >> 2) & 1) == 1 ? "bit2(使用超下限设置):ON" : "bit2(使用超下限设置):OFF");
            builder.Append((((value) >> 3) & 1) == 1 ? "bit3(使用超上限设置):ON" : "bit3(使用超上限设置):OFF");

            fieldItem.Explanation = builder.ToString();
        }
    }
}
