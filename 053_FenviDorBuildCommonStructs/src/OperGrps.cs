/*
 * Serializes an operation group as a single reference to its OperOffsTab of Oper records. The
 * reference is added after base.Write and emitted by WriteReferences.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class OperGrps:StructBase
    {
        public OperOffsTab _ops;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            reference.AddReference(_ops, context);

            reference.WriteReferences();
            
        }

    }
}
