/*
 * Reads an input-sequence record of three consecutive unsigned 32-bit fields: flag, sequence
 * number and group number, where a group number of 0 means no group is used. The base header is
 * read only for top-level records, and no flag explanation is built.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class InputSeq : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>
        /// <summary>
        /// 输入次序编号
        /// </summary>
        /// <summary>
        /// 群组编号
        /// </summary>

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);

            reader.ReadUInt32(node, "_flag", "_flag", "//bit0(输入完成后不再按次序输入)", null, parentId);
            reader.ReadUInt32(node, "_seqNo", "输入次序编号", "输入次序编号", null, parentId);
            reader.ReadUInt32(node, "_grpNo", "群组编号", "群组编号(0表示未使用群组)", null, parentId);
        }
    }
}
