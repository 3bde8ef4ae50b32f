/*
 * Reads table-print control: a flag, header and footer window IDs, and a trigger Var. It sets the
 * node's description before the first field is read.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 表格打印控制
    /// </summary>
    internal class ListPrint : StructBase
    {
        public uint _flag;
        public uint _headWinNo;//页眉窗口ID
        public uint _footWinNo;//页脚窗口ID
        public Var _trig;//触发寄存器
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "表格打印设置";
            reader.ReadUInt32(node, "_flag", "_flag", "//bit8(打印最小值) \r\n        //bit9(打印最大值)\r\n        //bit10(打印平均值)");
            // Only the two window IDs are copied onto the object as well as into node, while _flag
            // and _trig are recorded in node only.
            _headWinNo = reader.ReadUInt32(node, "_headWinNo", "页眉窗口ID", "页眉窗口ID").Value;
            _footWinNo = reader.ReadUInt32(node, "_footWinNo", "页脚窗口ID", "页脚窗口ID").Value;
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_trig", "触发寄存器", "->Var", "触发寄存器");
        }
    }
}
