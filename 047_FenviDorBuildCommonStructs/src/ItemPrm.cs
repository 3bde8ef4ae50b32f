/*
 * Reads anchor settings as three plain integers in a row: an unsigned flag, then a signed offset
 * and a signed length. No nested objects are read, so the struct's reads end right after _len.
 */
using System.IO;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 活动锚点配置参数
    /// </summary>
    internal class ItemPrm : StructBase
    {
        public uint _flag;//_flag
        public int _offset;//_offset
        public int _len;//_len

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag");
            reader.ReadInt32(node, "_offset", "_offset");
            reader.ReadInt32(node, "_len", "_len");
        }
    }
}
