/*
 * Serializes a ScrPrtInf as a 4-byte flag and one reference to the _no Var, emitted by
 * WriteReferences. PlcCtrLog refers to this type.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class ScrPrtInf : StructBase
    {
        public uint _flag;
        public Var _no;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var reference = new RelativeReferenceWriter(writer, StartWritePosition);


            writer.Write(_flag);
            reference.AddReference(_no, context);

            reference.WriteReferences();
        }
    }
}
