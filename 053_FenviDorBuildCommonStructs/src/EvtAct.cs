/*
 * Writes a flag inline after base.Write, then registers the operation groups and the mail record
 * as references relative to StartWritePosition, closing with WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class EvtAct : StructBase
    {
        public uint _flag;
        public OperGrps _ops;
        public SendMail _mail;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_ops, context);
            refWriter.AddReference(_mail, context);
            refWriter.WriteReferences();
        }
    }
}
