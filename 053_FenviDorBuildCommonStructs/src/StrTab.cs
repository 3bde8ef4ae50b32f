/*
 * Serializes a string table: flag, string count and byte count as uints, then each char of _buf
 * and each offset. The counts are written as stored and are not checked against the arrays, and a
 * null array is replaced by a single 4-byte int zero.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class StrTab : StructBase
    {
        public uint _flag;
        public uint _nStr;
        public uint _nByte;
        public char[] _buf;
        public uint[] _offset;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_nStr);
            writer.Write(_nByte);

            if (_buf != null)
            {
                foreach (var b in _buf)
                {
                    // BinaryWriter.Write(char) uses the writer's encoding, so one char can take
                    // more than one byte.
                    writer.Write(b);
                }
            }
            else
            {
                writer.Write(0);
            }

            if (_offset != null)
            {
                foreach (var o in _offset)
                {
                    writer.Write(o);
                }
            }
            else
            {
                writer.Write(0);
            }
        }
    }
}
