/*
 * Decodes a polygon component: a relative closed graph, then a point count _n followed by that
 * many inline points.
 */
using System.Collections.Generic;
using System.IO;
using FenviDor.Spy.Extensions;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 多边形结构
    /// </summary>
    internal class TCmpPolygon : StructBase
    {
        /// <summary>
        /// 封闭图形
        /// </summary>
        public TCloseGraph _graph;

        /// <summary>
        ///多边形点数 
        /// </summary>
        public IList<Point> Points { get; private set; }

        public TCmpPolygon()
        {
            Points = new List<Point>();
        }

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(base.StartReadPosition, node, context,
                () => new TCloseGraph(), "_graph", "_graph", "->TCloseGraph");
            // The count drives the loop below. With _n = 0 no points are read, and with _n = 3 the
            // nodes _pts[0] to _pts[2] are added in order. The points go into the node tree, not
            // into the Points list.
            FieldItem<uint> count = reader.ReadUInt32(node, "_n", "_n");
            for (int i = 0; i < count.Value; i++)
            {
                reader.ReadBaseData(node, context, () => new Point(), string.Format("_pts[{0}]", i),
                               string.Format("_pts[{0}]", i), "->Point[]");
            }
        }
    }
}
