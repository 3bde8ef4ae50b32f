/*
 * Writes a flag inline after base.Write, then registers the _states offset table as a reference
 * relative to StartWritePosition before WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class GLibItm : StructBase
    {
        public uint _flag;
        public GStateItmOffsTab _states;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_states, context);
            refWriter.WriteReferences();
        }
    }
}
