/*
 * Serializes a gallery record. Its closed graph is registered as a reference, then the id and a
 * signed state value are written inline as four bytes each, and WriteReferences completes it.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpGallery : StructBase
    {
        public TCloseGraph _graph;
        public uint _id;
        public int _iState;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_graph, context);
            writer.Write(_id);
            writer.Write(_iState);

            refWriter.WriteReferences();
        }
    }
}
