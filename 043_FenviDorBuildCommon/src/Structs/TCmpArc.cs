/*
 * Reads an arc record: a TCmpGraph found through ReadRelativeData from StartReadPosition, then an
 * Arc read in place with ReadBaseData. Both are added to the node in that order.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpArc: StructBase
    {





        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int index = 0;

            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // For a nested read, StartReadPosition is the stream position at entry.
                StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpGraph(), "_graph", "基本图形", "->TCmpGraph", "基本图形", null, parentId, index++);

            reader.ReadBaseData(node, context, () => new Arc(), "_arc", "弧度", "->Arc", "弧度", null, parentId, index++);
            
        }
    }
}
