/*
 * Writes _flag, _seqNo and _grpNo inline after base.Write.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class InputSeq : StructBase
    {
        public uint _flag;
        public uint _seqNo;
        public uint _grpNo;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_seqNo);
            writer.Write(_grpNo);
        }
    }
}
