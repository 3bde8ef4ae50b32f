/*
 * Reads an arc's two UInt16 angle fields, after the base fields when top-level and on their own
 * when nested.
 */
using System;
using System.IO;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    public partial class Arc : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            reader.ReadUInt16(node, "_ang1", "_ang1", null, parentId);
            reader.ReadUInt16(node, "_ang2", "_ang2", null, parentId);
        }
    }
}
