using System;
using System.IO;
using HFXhaquA6F1EuHsvRrr;
using nhvQ81us2p5fd9A7fjj;

namespace Protocol.Coordinates
{
    internal class CoordinatesMessage : MessageBase
    {
        public UInt32 X;
        public UInt32 Y;
        public UInt32 Z;

        /// <summary>
        /// Three unsigned 4-byte values in X, Y, Z order give 12 bytes after the header, with no
        /// block.
        /// </summary>
        public override void Serialize(BinaryWriter message, SerializationContext indexes)
        {
            base.Serialize(message, indexes);
            WriteUInt32(message, X);
            WriteUInt32(message, Y);
            WriteUInt32(message, Z);
        }

        internal static void WriteUInt32(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }
    }
}
