/*
 * Reads a closed shape: a referenced base graph through ReadRelativeData, then a fill brush and a
 * shadow through ReadBaseData, and sets the node's description to the closed-shape label. The
 * constructor pre-creates _brh and _shd; _graph is not assigned there.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 封闭图形
    /// </summary>
    internal class TCloseGraph:StructBase
    {
        public TCmpGraph _graph;
        public TBrush _brh;
        public TShadow _shd;

        public TCloseGraph()
        {
            _brh = new TBrush();
            _shd = new TShadow();

        }
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node,context);
            node.Description = "封闭图形";

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpGraph(), "_graph", "基本图形", "->TCmpGraph", description: "基本图形");
            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "填充画刷", "->TBrush",description:"填充画刷(包括图样填充和渐变填充)");
            reader.ReadBaseData(node, context, () => new TShadow(), "_shd", "阴影", "->TShadow");
        }
    }
}
