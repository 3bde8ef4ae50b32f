/*
 * Reads output control: it labels the node, then records a flag and a control-register Var found
 * through ReadRelativeData from StartReadPosition.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 输出控制
    /// </summary>
    internal class OutputCtrl : StructBase
    {
        public uint _flag;
        public Var _ctl;//控制寄存器

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // The description is set before any field is read, so it applies to the node that
            // those reads fill.
            node.Description = "输出说明";
            reader.ReadUInt32(node, "_flag", "_flag", "////bit0(输出位置//bit1(输出大小)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_ctl", "控制寄存器", "->Var", "控制寄存器");
        }
    }
}
