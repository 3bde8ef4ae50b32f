/*
 * Writes a flag followed by a reference to the _cmd Var. The references are written after the
 * fields through a writer anchored at StartWritePosition.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class UserAuthSetting : StructBase
    {
        public uint _flag;
        public Var _cmd;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            referenceWriter.AddReference(_cmd, context);
            referenceWriter.WriteReferences();
        }
    }
}
