/*
 * Serializes a group pie chart as its base part, a registered reference to the underlying
 * TCmpGroup, and its flag inline, with WriteReferences last. The reference is written before the
 * flag, even though the flag is declared first.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [System.Serializable]
    public partial class TCmpGroupPieChart : StructBase
    {
        public uint _flag;
        public TCmpGroup _base;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            refWriter.AddReference(_base, context);
            writer.Write(_flag);

            refWriter.WriteReferences();
        }
    }
}
