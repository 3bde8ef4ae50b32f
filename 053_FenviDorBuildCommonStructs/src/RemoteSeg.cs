/*
 * Serializes the remote segment as one reference to its RemotePrmLibFrm of RemotePrm records, with
 * no inline fields of its own after base.Write.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class RemoteSeg : StructBase
    {
        public RemotePrmLibFrm _rmts;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            reference.AddReference(_rmts, context);

            reference.WriteReferences();
        }
    }
}
