/*
 * Describes a line component: a nested basic-graphic block, a 32-bit point count _n, and then that
 * many points read inline one after another.
 */
using System.Collections.Generic;
using System.IO;
using FenviDor.Build.Common.Interfaces;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpLine : StructBase
    {
        /// <summary>
        /// 基本图形
        /// </summary>
        public TCmpGraph _graph;

        public IList<Point> Points { get; private set; }

        public TCmpLine()
        {
            Points = new List<Point>();
        }

        #region Implementation of ILibObj

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpGraph(), "_graph", "_graph", "->TCmpGraph");
            var nField = reader.ReadUInt32(node, "_n", "_n");
            // The stored count drives the loop, so _n = 3 reads _pts[0] to _pts[2] and _n = 0
            // reads no points at all.
            for (var i = 0; i < nField.Value; i++)
            {
                reader.ReadBaseData(node, context, () => new Point(), string.Format("_pts[{0}]", i), string.Format("_pts[{0}]", i), "->Point[]");
            }
        }

        #endregion
    }
}
