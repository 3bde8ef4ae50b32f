/*
 * Parses a scale-range record from the binary stream into a display node: a flag word, lower and
 * upper limit variables, three brushes for the below, above and normal ranges, then the ring width
 * and the ring's outer radius. GenerateStructNode calls the base step first and then reads the
 * fields one after another. ExplanFlag turns the flag into a per-bit summary and attaches it to
 * the flag's field item.
 */
using System.ComponentModel;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ScaleRange : StructBase
    {
        public uint _flag;
        public Var _lower;
        public Var _upper;
        public TBrush _lowBrh;
        public TBrush _upBrh;
        public TBrush _normBrh;
        public int _ringWidth;

        /// <summary>
        /// Only the three brushes are built here; the two Var limits are left null by the
        /// constructor.
        /// </summary>
        public ScaleRange()
        {
            _lowBrh = new TBrush();
            _upBrh = new TBrush();
            _normBrh = new TBrush();
        }

        public int _ringRadius;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0(颜色渐变)\r\n"));
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lower", "下限", "->Var", "下限");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_upper", "上限", "->Var", "上限");
            reader.ReadBaseData(node, context, () => new TBrush(), "_lowBrh", "超下限颜色", "->TBrush", "超下限颜色");
            reader.ReadBaseData(node, context, () => new TBrush(), "_upBrh", "超上限颜色", "->TBrush", "超上限颜色");
            reader.ReadBaseData(node, context, () => new TBrush(), "_normBrh", "正常区颜色", "->TBrush", "正常区颜色");
            reader.ReadInt32(node, "_ringWidth", "扇环宽度", "扇环宽度");
            reader.ReadInt32(node, "_ringRadius", "扇环外半径", "扇环外半径");
        }

        /// <summary>
        /// Example: flag 0x3 gives the hex line, then bit0 ON and bit1 ON. Any bits above bit1
        /// appear only in the hex line.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            sb.AppendLine((flag & 1) == 1 ? "bit0(颜色渐变):ON" : "bit0(颜色渐变):OFF");
            sb.Append(((flag >> 1) & 1) == 1 ? "bit1(自定义外半径):ON" : "bit1(自定义外半径):OFF");
            
            fieldItem.Explanation = sb.ToString();
        }
    }
}
