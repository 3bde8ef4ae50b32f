/*
 * Serializes a brush as three 4-byte uints (flag, pattern and background), 12 bytes after what
 * base.Write emits.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TBrush : StructBase
    {
        public uint _flag;
        public uint _pat;
        public uint _bk;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_pat);
            writer.Write(_bk);
        }	
    }
}
