/*
 * Decodes the header of a configuration file: a byte-array tag, a version, a total size and a
 * checksum, followed by a pointer to the segment table. That table is decoded through SegTab
 * relative to StartReadPosition.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 组态文件段结构
    /// </summary>
    public partial class StartSeg : StructBase
    {
        /// <summary>
        /// 文件标签
        /// </summary>

        /// <summary>
        /// 文件版本号
        /// </summary>

        /// <summary>
        /// 文件总大小
        /// </summary>

        /// <summary>
        /// 文件检验和（除本结构外的数据字节加和校验）
        /// </summary>



        /// <summary>
        /// 从二进制流生成节点信息
        /// </summary>
        /// <param name="reader">二进制流</param>
        /// <param name="node">结构节点信息</param>
        /// <param name="context">上下文信息</param>
        /// <param name="parentId">父id</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            // Only the root call lets the base class prepare the node.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }

            // The byte count for the tag comes from the length of the _mark array, so the tag
            // width is fixed by that field rather than read from the stream.
            reader.ReadBytes(node, _mark.Length, "_mark", "文件标签", parentId: parentId);
            reader.ReadUInt32(node, "_version", "文件版本号", parentId: parentId);
            // Size is read as a signed 32-bit value, while the version and checksum are unsigned.
            reader.ReadInt32(node, "_sz", "文件大小", parentId: parentId);
            reader.ReadUInt32(node, "_chkSum", "文件校验和", "文件检验和（除本结构外的数据字节加和校验）", parentId: parentId);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new SegTab(), "_segTab", "段表偏移",
                                    "->SegTab", parentId: parentId);
        }
    }
}
