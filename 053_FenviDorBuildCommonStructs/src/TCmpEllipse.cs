/*
 * Serializes an ellipse as its base part plus one registered reference to its closed-graph data,
 * followed by WriteReferences. It writes no inline fields of its own.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpEllipse : StructBase
    {
        public TCloseGraph _graph;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_graph, context);

            refWriter.WriteReferences();
        }
    }
}
