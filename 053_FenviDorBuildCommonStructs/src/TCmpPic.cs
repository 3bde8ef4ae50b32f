/*
 * Serializes a picture record as its base part, a registered reference to its closed graph and its
 * id inline, completed by WriteReferences. With no constructor, _graph starts null.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpPic : StructBase
    {
        public TCloseGraph _graph;
        public uint _id;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_graph, context);
            writer.Write(_id);

            refWriter.WriteReferences();
        }
    }
}
