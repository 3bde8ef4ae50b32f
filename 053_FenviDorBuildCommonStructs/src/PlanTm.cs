/*
 * Serializes a plan time as a 4-byte flag followed by the raw _tms bytes.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class PlanTm:StructBase
    {
        public uint _flag;
        public byte[] _tms;

        public PlanTm()
        {
            // Four bytes by default. Write(byte[]) emits the array as-is with no length prefix, so
            // its length sets the record size.
            _tms = new byte[4];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_tms);
        }
        
    }
}
