/*
 * Serializes an output control as a 4-byte flag followed by one reference to the _ctl Var. The
 * reference is emitted by WriteReferences after the flag.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class OutputCtrl:StructBase
    {
        public uint _flag;
        public Var _ctl;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            reference.AddReference(_ctl, context);

            reference.WriteReferences();

        }
    }
}
