/*
 * Serializes register parameters inline after base.Write, with no references. _plcNo and _regType
 * are single bytes between the 2-byte and 4-byte fields.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class RegPrm:StructBase
    {
        public uint _flag;
        public ushort _serverId;
        public ushort _portNo;
        public byte _plcNo;
        public byte _regType;
        public ushort _regId;
        public ushort _width;
        public uint _addr;
        public ushort _subRegId;
        public ushort _subAddr;
        public ushort Flag2 { get; set; }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            // Flag2 is written right after _flag and ahead of _serverId, although it is declared
            // last. The output follows this call order, not the declaration order.
            writer.Write(Flag2);
            writer.Write(_serverId);
            writer.Write(_portNo);
            writer.Write(_plcNo);
            writer.Write(_regType);
            writer.Write(_regId);
            writer.Write(_width);
            writer.Write(_addr);
            writer.Write(_subRegId);
            writer.Write(_subAddr);
        }
    }
}
