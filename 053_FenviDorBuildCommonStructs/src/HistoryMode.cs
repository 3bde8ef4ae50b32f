/*
 * Writes a flag inline after base.Write, then registers _fileNo as a reference relative to
 * StartWritePosition and calls WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class HistoryMode : StructBase
    {
        public uint _flag;
        public Var _fileNo;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_fileNo, context);
            refWriter.WriteReferences();
        }
    }
}
