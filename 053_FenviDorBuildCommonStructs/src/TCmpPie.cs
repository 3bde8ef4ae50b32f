/*
 * Serializes a pie record. Its closed graph is registered, then the arc and a signed scale value
 * are written inline, with WriteReferences last. The constructor creates only the arc, the one
 * inline object; _graph starts null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpPie : StructBase
    {
        public TCmpPie()
        {
            _arc = new Arc();
        }

        public TCloseGraph _graph;
        public Arc _arc;
        public int _scale;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_graph, context);
            writer.Write(_arc, context);
            writer.Write(_scale);

            refWriter.WriteReferences();
        }
    }
}
