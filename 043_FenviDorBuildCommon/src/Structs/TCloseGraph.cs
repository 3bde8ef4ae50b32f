/*
 * Reads a closed-shape record into the node in a fixed order: a TCmpGraph through ReadRelativeData
 * from StartReadPosition, then a TBrush fill and a TShadow through ReadBaseData. Each read gets
 * the next index.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCloseGraph: StructBase
    {



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int index = 0;

            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                // Only a top-level node gets this description label.
                node.Description = "封闭图形";
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpGraph(), "_graph", "基本图形", "->TCmpGraph", "基本图形", null, parentId, index++);

            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "填充画刷", "->TBrush", "填充画刷(包括图样填充和渐变填充)", null, parentId, index++);

            reader.ReadBaseData(node, context, () => new TShadow(), "_shd", "阴影", "->TShadow", null, null, parentId, index++);
        }
    }
}
