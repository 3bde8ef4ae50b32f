/*
 * Reads a macro call record: a flag and the GUID that identifies the macro. Top-level reads also
 * take the base header and set the node's description; nested reads add only the two fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class MacInf : StructBase
    {
        /// <summary>
        /// 标志
        /// </summary>


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "宏指令调用信息(宏指令UID等)";
            }

            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);
            reader.ReadGuid(node, "_uid", "_uid", "用UID唯一标识宏指令", parentId);
        }
   }
}
