/*
 * Writes a flag inline after base.Write, then registers the _dats offset table as a reference
 * relative to StartWritePosition and calls WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EvtDatInf : StructBase
    {
        public uint _flag;
        public EvtDatItmOffsTab _dats;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_dats, context);
            refWriter.WriteReferences();
        }
    }
}
