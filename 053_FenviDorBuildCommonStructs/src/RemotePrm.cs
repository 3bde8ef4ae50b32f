/*
 * Serializes remote connection settings as a 4-byte Flag inline, then references to the Ip, Port
 * and Lnk Vars, emitted by WriteReferences. RemotePrmLibFrm collects these records, and RemoteSeg
 * refers to that collection.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class RemotePrm : StructBase
    {
        public uint Flag { get; set; }
        public Var Ip { get; set; }
        public Var Port { get; set; }
        public Var Lnk { get; set; }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(Flag);
            reference.AddReference(Ip, context);
            reference.AddReference(Port, context);
            reference.AddReference(Lnk, context);

            reference.WriteReferences();
        }
    }
}
