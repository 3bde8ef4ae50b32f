/*
 * Writes a flag inline after base.Write and registers the string as a reference. The brush and
 * _arrayIndex follow inline, and WriteReferences runs last.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ListItmInf : StructBase
    {
        public uint _flag;
        public TStr _str;
        public TBrush _brh;
        public uint _arrayIndex;

        public ListItmInf()
        {
            // The brush is created here because Write passes it to the writer with no null check.
            _brh = new TBrush();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_str, context);
            writer.Write(_brh, context);
            writer.Write(_arrayIndex);
            refWriter.WriteReferences();
        }
    }
}
