/*
 * Serializes a line. The graph record is registered as a reference, then the point count and every
 * point are written inline, and WriteReferences completes it. Points is a list the class creates,
 * and only this class can replace it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpLine : StructBase
    {
        public TCmpLine()
        {
            Points = new List<Point>();
        }
    
        public TCmpGraph _graph;
        public IList<Point> Points { get; private set; }
        
        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_graph, context);
            // Count is a non-negative int, so ToUInt32 cannot overflow. For example, three points
            // give the uint 3 followed by three Point writes, and an empty list writes just 0.
            writer.Write(System.Convert.ToUInt32(Points.Count));
            foreach (var pt in Points)
            {
                writer.Write(pt, context);
            }

            refWriter.WriteReferences();
        }
    }
}
