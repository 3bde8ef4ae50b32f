/*
 * Reads one state item: a flag for blinking text, blinking graphic and shadow use, then references
 * to a label text and a display condition. A blink period, a reference to the state's matching
 * value and an embedded shadow follow. StateItmOffsTab creates one of these for each entry in its
 * table.
 */
using System.ComponentModel;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class StateItm : StructBase
    {
        public uint _flag;
        public Text _txt;
        public CondLogic _logic;
        public uint _flshTm;
        public Var _stateVal;
        public TShadow _shd;

        /// <summary>
        /// Only the shadow, which is read with ReadBaseData, is built here; the fields read by
        /// reference are left null.
        /// </summary>
        public StateItm()
        {
            _shd = new TShadow();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0(闪烁文字)\r\n//bit1(闪烁图形)\r\n//bit2(使用阴影)\r\n"));
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Text(), "_txt", "标签", "->Text", "标签");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondLogic(), "_logic", "显示条件", "->CondLogic", "显示条件");
            reader.ReadUInt32(node, "_flshTm", "闪烁周期", "闪烁周期(单位百毫秒)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_stateVal", "字切换元件的对应值", "->Var", "字切换元件的对应值");
            reader.ReadBaseData(node, context, () => new TShadow(), "_shd", "阴影", "->TShadow");
        }

        /// <summary>
        /// Tests bits 0 to 2. Example: flag 0x5 gives bit0 ON, bit1 OFF and bit2 ON.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag");
            sb.AppendLine(flag.GetHexStr());

            sb.AppendLine((flag & 1) == 1 ? "bit0(闪烁文字):ON" : "bit0(闪烁文字):OFF");

            sb.AppendLine(((flag >> 1) & 1) == 1 ? "bit1(闪烁图形):ON" : "bit1(闪烁图形):OFF");
            
            sb.Append(((flag >> 2) & 1) == 1 ? "bit2(使用阴影):ON" : "bit2(使用阴影):OFF");
            
            fieldItem.Explanation = sb.ToString();
        }
    }
}
