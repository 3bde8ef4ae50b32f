/*
 * Reads a dynamic-graphic control record: a flag whose four low bits say whether position, size,
 * rotation and state are driven, and a relative link to the controlling Var. ExplainFlag turns the
 * flag into one ON/OFF line per bit.
 */
using System.IO;
using FenviDor.Build.Common;
using WindowsFormsApplication1.Structs.Basic;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 动图用来指示动态修改某一属性的寄存器
    /// </summary>
    class DynaGraphCtrl:StructBase
    {
        public uint _flag;
        public Var _ctl;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplainFlag(reader.ReadUInt32(node, "_flag", nameof(_flag), "//bit0(控制位置)\r\n//bit1(控制大小)\r\n//bit2(控制旋转)\r\n//bit3(控制状态)\r\n"));
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_ctl", "控制寄存器", "->Var", "控制寄存器");
        }

        private void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 1) == 1 ? "bit0(控制位置):ON" : "bit0(控制位置):OFF");
            sb.AppendLine(((flag >> 1) & 1) == 1 ? "bit1(控制大小):ON" : "bit1(控制大小):OFF");
            sb.AppendLine(((flag >> 2) & 1) == 1 ? "bit2(控制旋转):ON" : "bit2(控制旋转):OFF");
            // The last line uses Append, so the explanation ends with no line break. Flag 0x5
            // reads position ON, size OFF, rotation ON and state OFF.
            sb.Append(((flag >> 3) & 1) == 1 ? "bit3(控制状态):ON" : "bit3(控制状态):OFF");
            flagItem.Explanation = sb.ToString();
        }
    }
}
