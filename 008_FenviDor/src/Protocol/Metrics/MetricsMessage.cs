using System;
using System.IO;
using HFXhaquA6F1EuHsvRrr;
using Mg3voJuKR3rYP74Ss0Y;
using nhvQ81us2p5fd9A7fjj;

namespace Protocol.Metrics
{
    internal class MetricsMessage : MessageBase
    {
        public UInt32 Identifier;
        public int Offset;
        public int Size;

        /// <summary>
        /// Offset and Size are signed, so negative values go out as two's-complement 4-byte
        /// integers; the order is Identifier, Offset, Size.
        /// </summary>
        public override void Serialize(BinaryWriter message, SerializationContext indexes)
        {
            base.Serialize(message, indexes);
            // The block has to be opened after the header and finished after Size, or the message
            // is left incomplete.
            var stream = new BlockWriter(message, I34cDnB9Dl());

            WriteUInt32(message, Identifier);
            WriteInt32(message, Offset);
            WriteInt32(message, Size);
            FinishWrite(stream);
        }

        internal static void WriteUInt32(object writer, uint value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        internal static void WriteInt32(object writer, int value)
        {
            ((BinaryWriter)writer).Write(value);
        }

        internal static void FinishWrite(object o)
        {
            ((BlockWriter)o).iYUco2eme0();
        }
    }
}
