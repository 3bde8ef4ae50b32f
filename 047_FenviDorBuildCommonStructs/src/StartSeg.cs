/*
 * Reads the file's start segment: an 8-byte mark, the version, the size and the checksum. It then
 * follows a reference to the segment table, from which every other segment is read.
 */
using System.ComponentModel;
using System.IO;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class StartSeg : StructBase
    {
        public byte[] _mark;
        public uint _version;
        public int _sz;
        public uint _chkSum;
        public SegTab _segTab;

        /// <summary>
        /// The length of the mark array, 8, sets how many bytes are read for the mark.
        /// </summary>
        public StartSeg()
        {
            _mark = new byte[8];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadBytes(node, _mark.Length, "_mark", "文件标签");
            reader.ReadUInt32(node, "_version", "文件版本号");
            reader.ReadInt32(node, "_sz", "文件大小");
            reader.ReadUInt32(node, "_chkSum", "文件校验和", "文件检验和（除本结构外的数据字节加和校验）");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new SegTab(), "_segTab", "段表偏移", "->SegTab");
        }
    }
}
