/*
 * Reads an arc control: a reference to its base graph through ReadRelativeData with
 * StartReadPosition, then the arc data through ReadBaseData. The constructor only pre-creates
 * _arc.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 弧线控件
    /// </summary>
    internal class TCmpArc:StructBase
    {
        public TCmpGraph _graph;
        public Arc _arc;

        public TCmpArc()
        {
            _arc = new Arc();
        }
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node,context);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpGraph(), "_graph", "基本图形", "->TCmpGraph", description: "基本图形");
            reader.ReadBaseData(node, context, () => new Arc(), "_arc", "弧度", "->Arc", description: "弧度");
        }
    }
}
