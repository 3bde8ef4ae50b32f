/*
 * Reads a selectable-grid control record: a flag for selecting by row or by column, a brush that
 * fills the selection, and a Var output address. The flag's two bits are explained as ON/OFF
 * lines.
 */
using System.ComponentModel;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class SelGridCtr : StructBase
    {
        public uint _flag;
        public TBrush _selBrh;
        public Var _outVal;

        /// <summary>
        /// Only the selection brush is built here; _outVal is left null by the constructor.
        /// </summary>
        public SelGridCtr()
        {
            _selBrh = new TBrush();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0(按行选中)\r\n//bit1(按列选中)\r\n"));
            reader.ReadBaseData(node, context, () => new TBrush(), "_selBrh", "选中填充", "->TBrush", "选中填充");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_outVal", "输出地址", "->Var", "输出地址");
        }

        /// <summary>
        /// Example: flag 0x2 reports bit0 OFF and bit1 ON. Unlike most of its neighbours, both
        /// lines end with a newline.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 1) == 1 ? "bit0(按行选中):ON" : "bit0(按行选中):OFF");
            sb.AppendLine(((flag >> 1) & 1) == 1 ? "bit1(按列选中):ON" : "bit1(按列选中):OFF");
            
            fieldItem.Explanation = sb.ToString();
        }
    }
}
