/*
 * Serializes a polygon as a reference to its closed outline graph, followed by a 32-bit point
 * count and then each Point written inline in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpPolygon : StructBase
    {
        public TCloseGraph _graph;

        public IList<Point> Points { get; private set; }

        public TCmpPolygon()
        {
            Points = new List<Point>();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            referenceWriter.AddReference(_graph, context);

            // Count is never negative, so Convert.ToUInt32 cannot overflow; an empty list writes a
            // count of 0 and no points.
            writer.Write(Convert.ToUInt32(Points.Count));
            foreach (var point in Points)
            {
                writer.Write(point, context);
            }

            referenceWriter.WriteReferences();
        }
    }
}
