/*
 * Reads history-mode settings: a flag, then a Var for history file control that is located through
 * ReadRelativeData from StartReadPosition. Both values are recorded in node in that order.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 历史方式
    /// </summary>
    internal class HistoryMode : StructBase
    {
        public uint _flag;//_flag
        public Var _fileNo;//历史文件控制

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_fileNo", "历史文件控制", "->Var", "历史文件控制");
        }
    }
}
