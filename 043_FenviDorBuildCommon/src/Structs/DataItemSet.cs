/*
 * Reads a count followed by that many item descriptors, each fetched through ReadRelativeData as
 * items[i] with currentId i.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class DataItemSet : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            // The count drives the loop below; zero or a negative value reads no items at all.
            int nItms = reader.ReadInt32(node, "_nItms", "_nItms", parentId: parentId, createField: true).Value;

            for (int i = 0; i < nItms; i++)
            {
                // Every item uses this struct's StartReadPosition as its base, so all of them
                // share one base.
                reader.ReadRelativeData(this.StartReadPosition, node, context, () => new ItemPrm(), "items[" + i + "]", "数据项描述", "->ItemPrm", parentId: parentId, currentId: i);
            }
        }
    }
}
