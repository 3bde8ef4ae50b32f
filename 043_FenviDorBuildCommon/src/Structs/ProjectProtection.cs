/*
 * Reads a protection record into the node in stored order. It holds a flag word, the number of the
 * window for entering the identification code, and a fixed 32-byte encrypted identification code.
 */
using Torvoto.Annotations;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class ProjectProtection:StructBase
    {
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            reader.ReadUInt32(node, "_flag", "bit(0)", "bit(0)", parentId: parentId);
            reader.ReadUInt32(node, "_inputIdCodeWinNo", "识别码输入窗口号", "识别码输入窗口号", parentId: parentId);
            reader.ReadBytes(node, 32, "_idCode", "加密识别码(类似用户密码)", parentId: parentId);
        }
    }
}
